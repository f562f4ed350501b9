/*
 * Covers progression and side menus: buying upgrades with golds, the bonus upgrade on a rebuilt
 * track, skin-level goals and unlocks, the skins panel, the debug popup reached by ten taps, and
 * purchases. Prefs such as golds and cohort are seeded in Game.Start's callback.
 * Host.Start(GameScene.Build) is called again where a test needs the scene to reload what was
 * saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    private static UIManager UI => UIManager.instance;

    /// <summary>
    /// Ten taps in a row open the debug popup, as the tenth-tap test shows.
    /// </summary>
    private static void OpenDebug()
    {
        for (int tap = 0; tap < 10; tap++)
        {
            Game.Do("click UIManager.OpenDebugWindow");
        }
    }

    [Fact]
    public void AnUpgradeIsBoughtWhenGoldsSufficeAndLengthensTheRun()
    {
        Game.Start(() => PlayerPrefs.SetInt("Golds", 50));
        ButtonUpgrade distance = UpgradeManager.instance.ButtonUpgrades[0];
        // The 50 golds match the level-1 price, so the button shows its normal colour.
        Assert.Equal("50", distance.Amount.text);
        Assert.Equal("1", distance.Level.text);
        Assert.Equal(distance._buttonColor, distance.ButtonImage.color);

        // Buying spends all 50 golds, raises the level to 2 and the price to 100. With no golds
        // left, the button changes colour.
        Game.Do("click UpgradeManager.UpgradeDistance");
        Assert.Equal(0, GameManager.instance.GetGolds());
        Assert.Equal("2", distance.Level.text);
        Assert.Equal("100", distance.Amount.text);
        Assert.NotEqual(distance._buttonColor, distance.ButtonImage.color);
        // A second click with 0 golds buys nothing, so the level stays 2.
        Game.Do("click UpgradeManager.UpgradeDistance");
        Assert.Equal(2, UpgradeManager.instance.Level);

        Game.Do("stick 0 -1", "release");
        // At level 2 the run is 400, so a full pull gives 150/250 × 400 = 240.
        Assert.Equal(150f / 250f * 400f, Game.Arrow._speed, 3);
    }

    [Fact]
    public void TheBonusLevelAddsBonusesToTheTrack()
    {
        Game.Start(() =>
        {
            PlayerPrefs.SetInt("Golds", 50);
            PlayerPrefs.SetString("VoodooSauce_Cohort", "ArrowBonus");
        });
        // One bonus lies on the track at start. After the upgrade, the rebuilt scene lays two.
        Assert.Single(Host.Live<Bonus>());
        Game.Do("click UpgradeManager.UpgradeBonus");
        Host.Start(GameScene.Build);
        Assert.Equal(2, Host.Live<Bonus>().Count());
    }

    [Fact]
    public void ReachingTheGoalLevelsUpAndUnlocksTheNextSkin()
    {
        Game.Start(() => PlayerPrefs.SetString("VoodooSauce_Cohort", "SkinProgress"));
        // This cohort shows the target bar from the start, with a goal of 25 at level 1.
        Assert.True(UI.TargetBar.gameObject.activeSelf);
        Game.ClearTargets();
        Game.Do("stick 0 -1", "release", "wait 0.1");
        Assert.Equal("25", UI.TargetBar.GoalCounter.text);
        Assert.Equal("1", UI.TargetBar.Level.text);
        Assert.Equal("Next goal: 25", UI.TargetBar.NextLevelTxt.text);

        // Landing at 25 meets the goal: level 2, next goal 500, the level-up panel shown and skin
        // 1 added to the owned list.
        Game.Do("wait 6");
        Assert.Equal("25", UI.TargetBar.Score.text);
        Assert.Equal(2, SkinProgressManager.instance.GetLevel());
        Assert.Equal(500, SkinProgressManager.instance.GetNextGoal());
        Assert.True(UI.LevelUp.gameObject.activeSelf);
        Assert.Equal("2", UI.LevelUp.Level.text);
        Assert.Equal(new[] { 0, 1 }, InventoryManager.instance.GetPlayerSkinList().Select(s => s.id));
    }

    [Fact]
    public void TheSkinsPanelTogglesAndShowsWhichSkinsAreOwned()
    {
        Game.Start();
        GameObject[] locks = UI.SkinListScript.Locks;
        // Only the first skin starts owned, so only its lock is hidden.
        Assert.False(locks[0].activeSelf);
        Assert.True(locks[1].activeSelf);

        Game.Do("click UIManager.ToggleSkinList");
        // Opening shows "-", 1 of 6 skins owned and the next unlock. After 0.5 s the list has slid
        // to y -153.
        Assert.Equal("-", UI.SkinButtonSign.text);
        Assert.Equal("1/6", UI.SkinCounter.text);
        Assert.Equal("Reach level 2 for a new skin", UI.SkinCounterDescription.text);
        Game.Do("wait 0.5");
        Assert.Equal(-153f, UI.SkinList.GetComponent<RectTransform>().anchoredPosition.y);
        Game.Do("click UIManager.ToggleSkinList");
        Assert.Equal("+", UI.SkinButtonSign.text);

        OpenDebug();
        Game.Do("click DebugManager.UnlockAllSkins");
        // Unlocking every skin from the debug popup hides every lock.
        Assert.All(locks, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void TheDebugPopupOpensOnTheTenthTapAndItsButtonsWork()
    {
        Game.Start();
        for (int tap = 0; tap < 9; tap++)
        {
            Game.Do("click UIManager.OpenDebugWindow");
        }

        // Nine taps leave the popup closed; the tenth opens it, and AddGold shows 500000 golds.
        Assert.False(UI.DebugPopup.activeSelf);
        Game.Do("click UIManager.OpenDebugWindow", "click DebugManager.AddGold");
        Assert.Equal("500000", UI.Gold.text);

        Game.Do("click DebugManager.ToggleUI");
        // ToggleUI hides the home screen, target bar, score, gold container and skin list, and a
        // second toggle shows them all again.
        Assert.False(UI.Home.activeSelf || UI.TargetBar.gameObject.activeSelf || UI.Score.gameObject.activeSelf || UI.GoldContainer.gameObject.activeSelf || UI.SkinList.activeSelf);
        Game.Do("click DebugManager.ToggleUI");
        Assert.True(UI.Home.activeSelf && UI.TargetBar.gameObject.activeSelf && UI.Score.gameObject.activeSelf && UI.GoldContainer.gameObject.activeSelf && UI.SkinList.activeSelf);

        GameManager first = GameManager.instance;
        Game.Do("click DebugManager.SetGameType 4");
        Assert.Equal("SkinProgress", VoodooSauce.GetPlayerCohort());
        // Choosing game type 4 sets the cohort and replaces the GameManager. The reopened dropdown
        // shows 4, and choosing the same type again keeps the current manager.
        Assert.NotSame(first, GameManager.instance);
        first = GameManager.instance;
        OpenDebug();
        Assert.Equal(4, Host.Live<UnityEngine.UI.Dropdown>().Single().value);
        Game.Do("click DebugManager.SetGameType 4");
        Assert.Same(first, GameManager.instance);

        Game.Do("click UIManager.HideDebug");
        Assert.False(UI.DebugPopup.activeSelf);
        OpenDebug();
        // One frame after Reset, the golds read 0 and the cohort is empty.
        Game.Do("click DebugManager.Reset", "wait 0.02");
        Assert.Equal("0", UI.Gold.text);
        Assert.Equal("", VoodooSauce.GetPlayerCohort());
    }

    [Fact]
    public void APurchaseLeavesThePlayerUnpaidAndOnlyNoAdsMakesHimPremium()
    {
        Game.Start();
        // Buying and restoring no-ads through the purchase path leaves the player not premium,
        // with the no-ads button still shown.
        Game.Do("click IAPManager.BuyProductID noads", "click IAPManager.RestorePurchases");
        Assert.False(VoodooSauce.IsPremium());
        Assert.True(UI.noAds.activeSelf);

        OpenDebug();
        Game.Do("click DebugManager.NoAds");
        Assert.True(VoodooSauce.IsPremium());
        Assert.False(UI.noAds.activeSelf);
        // After the debug NoAds, the button stays hidden in a rebuilt scene, so premium is read
        // back from the saves.
        Host.Start(GameScene.Build);
        Assert.False(UI.noAds.activeSelf);
    }
}
