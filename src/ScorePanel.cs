using TMPro;
using UnityEngine;

public class ScorePanel : MonoBehaviour
{
    /**
    * The displayed Score
    */
    public TextMeshPro Score;

    /**
    * Multipler X2, X4, R the displayed one
    */
    public TextMeshPro Multiplier;

    public TextMeshPro MultiplierShadow;

    /**
    * Multipler X2, X4, R the displayed one
    */
    public TextMeshPro MultiplierPerfect;

    public TextMeshPro MultiplierPerfectShadow;

    /**
    * Multipler X2, X4, R the displayed one
    */
    public TextMeshPro GoldenMultiplier;

    public TextMeshPro GoldenMultiplierShadow;

    /**
    * The header that is displayed on perfect shot
    */
    public GameObject Perfect;

    //Current displayed score
    private int _score;

    public void SetScore(int score, bool inTarget = false, bool perfect = false, bool golden = false, bool goldenArrow = false)
    {
        _score = score;
        Score.text = score.ToString();
        // All multiplier texts are cleared first, so a shot with no multiplier shows none left
        // over from the last shot.
        GoldenMultiplier.text = MultiplierPerfectShadow.text = MultiplierPerfect.text = MultiplierShadow.text = Multiplier.text = GoldenMultiplierShadow.text = string.Empty;
        Perfect.SetActive(false);
        if (inTarget)
        {
            // Golden target: X10 for a perfect hit and X5 otherwise. A normal target gives X4 and
            // X2.
            if (golden)
            {
                if (perfect)
                {
                    Perfect.SetActive(true);
                    MultiplierPerfect.text = "X10";
                    MultiplierPerfectShadow.text = "X10";
                }
                else
                {
                    Multiplier.text = "X5";
                    MultiplierShadow.text = "X5";
                }
            }
            else
            {
                if (perfect)
                {
                    Perfect.SetActive(true);
                    MultiplierPerfect.text = "X4";
                    MultiplierPerfectShadow.text = "X4";
                }
                else
                {
                    Multiplier.text = "X2";
                    MultiplierShadow.text = "X2";
                }
            }
        }

        // A golden arrow shows its own X2, stacked on any target multiplier.
        if (goldenArrow)
        {
            GoldenMultiplier.text = GoldenMultiplierShadow.text = "X2";
        }


    }

    ///<summary>
    ///Place the panel on top of where to best was achieved
    ///</summary>
    public void SetAsBest()
    {
        // World z is 10 times the score, so the panel stands where that score was reached.
        transform.position = new Vector3(2, 2.66f, _score * 10);
    }
}
