/*
 * Runs two upgrades, distance and bonus, each with its own level stored in PlayerPrefs and
 * starting at 1. Buying one spends golds through GameManager at the cost of the current level,
 * then raises that level and refreshes both buttons.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;
    public float[] Distances;
    public int[] Costs;
    // 0: distance upgrade, 1: bonus upgrade.
    public ButtonUpgrade[] ButtonUpgrades;

    public int Level
    {
        get { return PlayerPrefs.GetInt("UpgradeLevel", 1); }
        set { PlayerPrefs.SetInt("UpgradeLevel", value); }
    }

    public int LevelBonus
    {
        get { return PlayerPrefs.GetInt("UpgradeBonus", 1); }
        set { PlayerPrefs.SetInt("UpgradeBonus", value); }
    }

    void Awake()
    {
        instance = this;
    }

    // Level 1 is index 0; levels past the end keep the last entry.
    public float GetDistanceToRun(int level)
    {
        // With three Distances, level 0 and level 1 read index 0, and level 7 reads index 2; an
        // empty array gives index -1 and throws.
        return Distances[Mathf.Min(Mathf.Max(level - 1, 0), Distances.Length - 1)];
    }

    public int GetUpgradeCost(int level)
    {
        return Costs[Mathf.Min(Mathf.Max(level - 1, 0), Costs.Length - 1)];
    }

    public void MaJButtons()
    {
        // Index 0 gets the distance level and index 1 the bonus level, so the array needs at least
        // two entries.
        ButtonUpgrades[0].MaJDatas(GetUpgradeCost(Level), Level);
        ButtonUpgrades[1].MaJDatas(GetUpgradeCost(LevelBonus), LevelBonus);
    }

    public void UpgradeDistance()
    {
        // Buy gets the level before the increment, so the price paid is that of the current level.
        if (Buy(Level))
        {
            Level++;
            MaJButtons();
        }
    }

    public void UpgradeBonus()
    {
        if (Buy(LevelBonus))
        {
            LevelBonus++;
            MaJButtons();
        }
    }

    // Spends the cost of the next level when golds suffice (equal is enough).
    private bool Buy(int level)
    {
        int cost = GetUpgradeCost(level);
        if (GameManager.instance.GetGolds() < cost)
        {
            return false;
        }
        GameManager.instance.AddGolds(-cost);
        return true;
    }
}
