using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over screen that UIManager shows.
/// </summary>
public class UIManagerBase : MonoBehaviour
{
    public GameObject gameOver;
    public Text textScoreGameOver;
}
