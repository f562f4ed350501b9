using UnityEngine;

public class SkinProgressManager : MonoBehaviour
{
    public static SkinProgressManager instance;
    // Goal in world units (the arrow's z) per skin level, level 1 at index 0.
    public int[] Goals;

    void Awake()
    {
        instance = this;
    }

    public int GetLevel()
    {
        return PlayerPrefs.GetInt("SkinLevel", 1);
    }

    public int GetNextGoal()
    {
        return Goals[Mathf.Min(Mathf.Max(GetLevel() - 1, 0), Goals.Length - 1)];
    }

    public void LevelUp()
    {
        PlayerPrefs.SetInt("SkinLevel", GetLevel() + 1);
    }
}
