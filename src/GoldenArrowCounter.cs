/*
 * Shows a count as an X-prefixed label and lights that many arrow icons white.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldenArrowCounter : MonoBehaviour {
    public Text counterTxt;
    public Image[] Arrows;

    public void SetCounter(int nb) {
        counterTxt.text = "X" + nb.ToString();
        // Dims every icon first, so a lower count than before darkens icons lit by an earlier
        // call.
        foreach (Image arw in Arrows) {
            arw.color = new Color(0f, 0f, 0f, 0.78f);
        }

        for (int i = 0; i < nb; i++) {
            Arrows[i].color = Color.white;
        }
    }
}
