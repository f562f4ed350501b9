/*
 * Handles a debug panel's actions. Its dropdown shows the stored cohort id, and choosing another
 * id saves the matching cohort name and id to PlayerPrefs, then reloads the first scene. Other
 * actions grant gold, wipe all saved prefs and reload, unlock every listed skin and refresh the
 * skin list, toggle the main UI pieces while storing the choice in PlayerPrefs, and enable premium
 * while hiding the no-ads object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour
{
    public static int GAME_MODE_LIBRE = 1;
    public static int GAME_MODE_GUIDE = 2;
    public static int GAME_MODE_CONTROLE = 0;
    //Mode de jeu
    public Dropdown GameMode;

    private void Start()
    {
        GameMode.value = PlayerPrefs.GetInt("CohortId", 0);
    }

    /// <summary>
    /// OnEnable runs on each activation, so reopening the panel syncs the dropdown with the saved
    /// id again.
    /// </summary>
    private void OnEnable()
    {
        GameMode.value = PlayerPrefs.GetInt("CohortId", 0);
    }

    public void AddGold()
    {
        GameManager.instance.AddGolds(500000);
    }

    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void SetGameType(Dropdown change)
    {
        // Picking the id that is already stored does nothing, so no reload happens.
        if (change.value == PlayerPrefs.GetInt("CohortId", 0))
            return;

        string cohortString = string.Empty;

        // A value outside 0 to 6 leaves the cohort name empty, but the id is still stored.
        switch(change.value)
        {
            case 0: cohortString = "Control"; break;
            case 1: cohortString = "30SecAds"; break;
            case 2: cohortString = "GoldenArrow"; break;
            case 3: cohortString = "HardCurve"; break;
            case 4: cohortString = "SkinProgress"; break;
            case 5: cohortString = "ArrowBonus"; break;
            case 6: cohortString = "ArrowBonusSkins"; break;
        }

        PlayerPrefs.SetString("VoodooSauce_Cohort", cohortString);
        PlayerPrefs.SetInt("CohortId", change.value);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void UnlockAllSkins()
    {
        List<SkinParameter.Skin> list = InventoryManager.instance.GetSkinList();
        foreach(SkinParameter.Skin s in list)
        {
            InventoryManager.instance.UnlockSkin(s.id);
        }

        UIManager.instance.SkinListScript.UpdateList();
    }

    public void ToggleUI()
    {
        // HideUI 0, the default, means the UI is shown, so the first toggle hides it.
        if(PlayerPrefs.GetInt("HideUI", 0) == 0)
        {
            PlayerPrefs.SetInt("HideUI", 1);
            UIManager.instance.Home.SetActive(false);
            UIManager.instance.TargetBar.gameObject.SetActive(false);
            UIManager.instance.Score.gameObject.SetActive(false);
            UIManager.instance.GoldContainer.gameObject.SetActive(false);
            UIManager.instance.SkinList.gameObject.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("HideUI", 0);
            UIManager.instance.Home.SetActive(true);
            UIManager.instance.TargetBar.gameObject.SetActive(true);
            UIManager.instance.Score.gameObject.SetActive(true);
            UIManager.instance.GoldContainer.gameObject.SetActive(true);
            UIManager.instance.SkinList.gameObject.SetActive(true);
        }
    }

    public void NoAds()
    {
        VoodooSauce.EnablePremium();
        UIManager.instance.noAds.SetActive(false);
    }
}
