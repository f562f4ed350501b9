// Stand-in for the Unity engine's UI and renderers (not here): the values that the game's scripts
// set and read; nothing is drawn.
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        private Vector3[] _positions = new Vector3[2];

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            _positions = (Vector3[])positions.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace TMPro
{
    // Stand-in for TextMeshPro (not here): its texts.
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace CnControls
{
    // Stand-in for CnControls (not here): the virtual stick's axes, which the start sets from its input.
    public static class CnInputManager
    {
        private static readonly System.Collections.Generic.Dictionary<string, float> _axes = new System.Collections.Generic.Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            return _axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static void SetAxis(string axisName, float value)
        {
            _axes[axisName] = value;
        }
    }
}
