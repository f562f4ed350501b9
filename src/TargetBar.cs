using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TargetBar : MonoBehaviour
{
    /**
    * the Text present on the ScoreGauge
    */
    public TextMeshProUGUI Score;

    //The position of the score and its ref
    public RectTransform ScoreCounter;

    //The gauge and its ref
    public Image ScoreGauge;

    //The counter of the Goal and its ref
    public TextMeshProUGUI GoalCounter;

    public TextMeshProUGUI BestCounterTxt;

    public RectTransform BestCounter;

    //The displayed level in the gauge
    public Text Level;

    //The text "Next Goal" and its ref
    public Text NextLevelTxt;

    void Start()
    {

    }

    ///<summary>
    ///Called to update the score Gauge based on the current player score
    ///</summary>
    public void SetScoreGauge()
    {
        var goal = SkinProgressManager.instance.GetNextGoal();

        var currentValue = 0f;

        if (GameManager.instance.CurrentPlayer != null)
        {
            // The gauge is the player's z over the goal, capped at 1.
            currentValue = Mathf.Min(1, GameManager.instance.CurrentPlayer.transform.position.z / goal);
        }

        var score = GameManager.instance.GetScore();

        // The goal is in world units and the score is in units of ten. Example: a goal of 500
        // shows as 50.
        GoalCounter.text = Mathf.RoundToInt(goal / 10).ToString();
        Score.text = Mathf.RoundToInt(Mathf.Min(score, goal / 10)).ToString();

        ScoreGauge.fillAmount = currentValue;
        ScoreCounter.anchorMin = new Vector2(currentValue, ScoreCounter.anchorMin.y);
        ScoreCounter.anchorMax = new Vector2(currentValue, ScoreCounter.anchorMax.y);

        var bestScore = Mathf.Max(score, GameManager.instance.GetBestScore());

        var bestScoreRatio = Mathf.Min(1, bestScore / ((float)goal / 10));
        BestCounter.anchorMax = new Vector2(bestScoreRatio, BestCounter.anchorMax.y);
        BestCounter.anchorMin = new Vector2(bestScoreRatio, BestCounter.anchorMin.y);

        BestCounterTxt.text = bestScore.ToString();

        Level.text = SkinProgressManager.instance.GetLevel().ToString();

        // Replace only works while "{X}" is still in the text, so the first call fixes the goal
        // value shown.
        NextLevelTxt.text = NextLevelTxt.text.Replace("{X}", Mathf.RoundToInt(goal / 10).ToString());
    }
}
