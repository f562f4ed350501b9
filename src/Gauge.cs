/*
 * Each frame, recolours a UI fill bar and its border from two gradients sampled at the bar's fill
 * amount, and hides the border while the bar is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour {
    public Image GaugeBar;
    public Image GaugeBarBorder;
    public Gradient Colors;
    public Gradient BorderColors;

    void Start() {
    }

    private void Update() {
        if (GaugeBar.fillAmount <= 0f) {
            GaugeBarBorder.gameObject.SetActive(false);
        }
        else {
            GaugeBar.color = Colors.Evaluate(GaugeBar.fillAmount);
            GaugeBarBorder.color = BorderColors.Evaluate(GaugeBar.fillAmount);
            GaugeBarBorder.gameObject.SetActive(true);
        }
    }
}
