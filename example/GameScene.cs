/*
 * Assembles the whole scene in code: a canvas of UI widgets wired into UIManager and its children,
 * a camera with follow and orbit components, and a managers object that carries GameManager and
 * the level, pooling, upgrade, skin and inventory components with their tuning values. Build calls
 * BuildUI first because the upgrade buttons are parented under the Home object it creates. It
 * builds the camera before GameManager because the manager is handed the camera's follow and
 * rotate components. Small factories at the bottom create every object: Make for scene objects,
 * with a RectTransform when ui is true, and Prefab for flagged templates, such as the arrow that
 * GameManager instantiates for each shot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's one scene, built as the editor would have saved it: every object, prefab and
/// inspector value that the scripts read. The art is blank.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The UI must exist first, because UpgradeButton below parents its buttons under ui.Home.
        UIManager ui = BuildUI();

        // The camera sits 8 up and 10 behind the origin. GameManager points SmoothFollow2 at each
        // new arrow and switches to RotateAround when a shot lands in a target.
        var camera = Make("Camera");
        camera.transform.position = new Vector3(0, 8, -10);
        var follow = camera.AddComponent<SmoothFollow2>();
        var rotate = camera.AddComponent<RotateAround>();

        var managers = Make("Managers");
        var game = managers.AddComponent<GameManager>();
        // GameManager.NewArrow and SpawnBonusPlayer instantiate copies of this template, so values
        // set in ArrowPrefab hold for the main arrow and for every clone.
        game.PlayerPrefab = ArrowPrefab();
        game.PerfectAnimPrefab = Prefab("PerfectAnim").AddComponent<ParticleSystem>();
        game.PerfectAnimPrefab.gameObject.SetActive(false);
        // ScorePanel is moved beside the arrow at each game over. BestPanel is filled in Start and
        // again whenever EndGame reaches a new best.
        game.ScorePanel = Panel("ScorePanel");
        game.BestPanel = Panel("BestPanel");
        game.CameraFollow = follow;
        game.CameraRotate = rotate;
        managers.AddComponent<IAPManager>();
        managers.AddComponent<SocialPlatformManager>();

        var level = managers.AddComponent<LevelManager>();
        level.TargetPrefab = TargetPrefab("Target", null);
        // The bonus pickup is tagged Bonus and has a 2-unit cube collider marked as a trigger, so
        // arrows register it without bouncing off.
        level.BonusPrefab = Prefab("Bonus");
        level.BonusPrefab.tag = "Bonus";
        level.BonusPrefab.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        level.BonusPrefab.GetComponent<BoxCollider>().isTrigger = true;
        level.BonusPrefab.AddComponent<Bonus>();
        var pooling = managers.AddComponent<LevelPooling>();
        // This loop builds three world sections, World0 to World2. Each template is both a
        // LevelManager pattern and a pooled prefab with 8 copies, so the two managers share the
        // same object.
        for (int i = 0; i < 3; i++)
        {
            Pattern world = Prefab("World" + i).AddComponent<Pattern>();
            // Each section's root sits 50 units behind the origin, and Size 300 equals the ground
            // collider's depth.
            world.transform.position = new Vector3(0, 0, -50);
            world.Size = 300;
            var ground = Make("Ground", world.transform).AddComponent<BoxCollider>();
            ground.size = new Vector3(200, 1, 300);
            // The ground is 300 deep and centred at 150, so in its own space it spans z 0 to 300,
            // the full Size of the section.
            ground.center = new Vector3(0, 0, 150);
            level.Patterns.Add(world);
            pooling.Pools.Add(new ObjectPool { Prefab = world.gameObject, Count = 8 });
        }

        // The last world section holds a golden target off to the side.
        Target golden = TargetPrefab("GoldenTarget", pooling.Pools[2].Prefab.transform);
        golden.IsGold = true;
        // This local position within World2 is 12 to the side, 3 up and 150 along, which is the
        // middle of the section's 300-unit depth.
        golden.transform.localPosition = new Vector3(12, 3, 150);

        // The coin template gets a Rigidbody, so gravity moves it, and a trigger collider.
        // PoolingCoins keeps 10 coins, while GameManager.EndGame draws CoinCount of them, 5 by
        // default, at each game over.
        var coin = Prefab("Coin").AddComponent<Coin>();
        coin.gameObject.AddComponent<Rigidbody>();
        coin.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        coin.gameObject.AddComponent<SpriteRenderer>();
        managers.AddComponent<PoolingCoins>().CoinPool = new ObjectPool { Prefab = coin.gameObject, Count = 10 };

        var upgrades = managers.AddComponent<UpgradeManager>();
        // Distances and Costs both hold six entries. Each cost doubles the previous one: 50, 100,
        // 200 and so on up to 1600.
        upgrades.Distances = new float[] { 300, 400, 500, 650, 800, 1000 };
        upgrades.Costs = new[] { 50, 100, 200, 400, 800, 1600 };
        upgrades.ButtonUpgrades = new[] { UpgradeButton("UpgradeDistance", ui.Home.transform), UpgradeButton("UpgradeBonus", ui.Home.transform) };
        // SkinProgressManager gets five goals; GameManager.EndGame levels up when the arrow passes
        // the next one.
        managers.AddComponent<SkinProgressManager>().Goals = new[] { 250, 500, 800, 1200, 1600 };
        var skins = new SkinParameter();
        // There are six skins, with ids 0 to 5, matching the six Lock objects that SkinList gets
        // in BuildUI.
        for (int i = 0; i < 6; i++)
        {
            skins.Skins.Add(new SkinParameter.Skin { id = i });
        }

        managers.AddComponent<InventoryManager>().Parameters = skins;
    }

    private static UIManager BuildUI()
    {
        // Every UI object is made with ui set to true, so it gets a RectTransform. Program's
        // screen command skips RectTransform roots when it lists world objects, which keeps the
        // canvas out of that list.
        Transform canvas = Make("Canvas", null, true).transform;
        var ui = canvas.gameObject.AddComponent<UIManager>();
        ui.Home = Make("Home", canvas, true);
        // The assignment inside the call sets GoldContainer first, and the Gold label is then
        // parented under it.
        ui.Gold = Label("Gold", (ui.GoldContainer = Make("GoldContainer", canvas, true).GetComponent<RectTransform>()));
        ui.Score = Label("Score", canvas);
        ui.MenuContainer = Make("MenuContainer", canvas, true).GetComponent<RectTransform>();
        var menu = ui.MenuContainer.gameObject.AddComponent<Menu>();
        menu.SettingIcon = Make("SettingIcon", ui.MenuContainer, true);
        menu.SettingContent = Make("SettingContent", ui.MenuContainer, true);
        menu.Icons = new[] { Picture("Vibration", menu.SettingContent.transform), Picture("Music", menu.SettingContent.transform) };
        menu.Backgrounds = new[] { Picture("Background", menu.SettingContent.transform) };
        Make("RestorePurchases", menu.SettingContent.transform, true).AddComponent<HideForPlatform>().HideOnAndroid = true;

        // The passive popup starts hidden. GameManager.Start shows it through ShowPassiveReward
        // only when at least one whole minute has passed since the last session.
        ui.PassiveGenerationPopup = Make("PassivePopup", canvas, true);
        ui.PassiveGenerationAmount = Label("PassiveAmount", ui.PassiveGenerationPopup.transform);
        ui.RewardedPassiveButton = Make("RewardedPassive", ui.PassiveGenerationPopup.transform, true);
        ui.PassiveRewardedButton = ui.RewardedPassiveButton.AddComponent<Button>();
        ui.ButtonReward = Picture("ButtonReward", ui.RewardedPassiveButton.transform);
        ui.ButtonRewardBorder = Picture("ButtonRewardBorder", ui.RewardedPassiveButton.transform);
        ui.ButtonReward.color = new Color(1f, 0.8f, 0f);
        ui.PassiveGenerationPopup.SetActive(false);

        ui.DebugPopup = Make("DebugPopup", canvas, true);
        // This is the only Dropdown the scene creates; Program.Click looks a Dropdown up when a
        // clicked method takes one as its parameter.
        ui.DebugPopup.AddComponent<DebugManager>().GameMode = Make("GameMode", ui.DebugPopup.transform, true).AddComponent<Dropdown>();
        ui.DebugPopup.SetActive(false);

        ui.HoleInOne = Make("HoleInOne", canvas, true);
        ui.HoleInOneTxt = Label("HoleInOneTxt", ui.HoleInOne.transform);
        ui.HoleInOnePerfect = Label("HoleInOnePerfect", ui.HoleInOne.transform);
        ui.HoleInOne.SetActive(false);

        var gauge = Make("Gauge", canvas, true).AddComponent<Gauge>();
        // The chained assignment makes ui.Gauje and gauge.GaugeBar the same Image, and the gauge
        // starts empty.
        ui.Gauje = gauge.GaugeBar = Picture("GaugeBar", gauge.transform);
        ui.Gauje.fillAmount = 0;
        gauge.GaugeBarBorder = Picture("GaugeBarBorder", gauge.transform);
        // The bar's gradient runs from green at 0 to red at 1, and the border uses the same hues
        // at half brightness.
        gauge.Colors = Colours(new Color(0, 1, 0), new Color(1, 0, 0));
        gauge.BorderColors = Colours(new Color(0, 0.5f, 0), new Color(0.5f, 0, 0));

        ui.TutoGame = Make("Tutorial", canvas, true);
        ui.TutoText = Label("TutoText", ui.TutoGame.transform, "Release to shoot");
        ui.TutoImages = new[] { Picture("TutoHand", ui.TutoGame.transform), Picture("TutoArrow", ui.TutoGame.transform) };

        ui.RewardedVideoButton = Make("RewardedVideo", ui.Home.transform, true);
        ui.noAds = Make("NoAds", ui.Home.transform, true);
        ui.RewardedGoldenButton = Make("RewardedGolden", ui.Home.transform, true);
        ui.GoldenCounter = Make("GoldenCounter", canvas, true).AddComponent<GoldenArrowCounter>();
        ui.GoldenCounter.counterTxt = Label("GoldenCount", ui.GoldenCounter.transform);
        // There are three golden arrow icons. GameManager.RewardGolden uses this array's length as
        // the number of golden shots it grants.
        ui.GoldenCounter.Arrows = Enumerable.Range(0, 3).Select(i => Picture("GoldenArrow" + i, ui.GoldenCounter.transform)).ToArray();

        var bar = ui.TargetBar = Make("TargetBar", canvas, true).AddComponent<TargetBar>();
        bar.Score = Make("BarScore", bar.transform, true).AddComponent<TextMeshProUGUI>();
        bar.ScoreCounter = bar.Score.GetComponent<RectTransform>();
        bar.ScoreGauge = Picture("BarGauge", bar.transform);
        bar.GoalCounter = Make("BarGoal", bar.transform, true).AddComponent<TextMeshProUGUI>();
        bar.BestCounterTxt = Make("BarBest", bar.transform, true).AddComponent<TextMeshProUGUI>();
        bar.BestCounter = bar.BestCounterTxt.GetComponent<RectTransform>();
        bar.Level = Label("BarLevel", bar.transform);
        bar.NextLevelTxt = Label("BarNextLevel", bar.transform, "Next goal: {X}");

        ui.SkinList = Make("SkinList", canvas, true);
        ui.SkinListScript = ui.SkinList.AddComponent<SkinList>();
        // There is one lock per skin, six in all, to match the skin list built in Build.
        ui.SkinListScript.Locks = Enumerable.Range(0, 6).Select(i => Make("Lock" + i, ui.SkinList.transform, true)).ToArray();
        ui.SkinCounter = Label("SkinCounter", ui.SkinList.transform);
        ui.SkinCounterDescription = Label("SkinCounterDescription", ui.SkinList.transform, "Reach level {X} for a new skin");
        ui.SkinButtonSign = Make("SkinButtonSign", ui.SkinList.transform, true).AddComponent<TextMeshProUGUI>();
        ui.SkinButtonSign.text = "+";
        // The level-up popup starts hidden; GameManager.EndGame calls UIManager.ShowLevelUp when
        // the arrow passes a skin goal.
        ui.LevelUp = Make("LevelUp", canvas, true).AddComponent<LevelUpPopup>();
        ui.LevelUp.Level = Label("LevelUpLevel", ui.LevelUp.transform);
        ui.LevelUp.gameObject.SetActive(false);

        // The game-over screen starts hidden. GameManager.Update does nothing while it is active,
        // and EndGame shows it with the golds just won.
        ui.gameOver = Make("GameOver", canvas, true);
        ui.textScoreGameOver = Label("GameOverGolds", ui.gameOver.transform);
        ui.GameOverRewardedButton = Make("RewardedGameOver", ui.gameOver.transform, true).AddComponent<Button>();
        ui.ButtonRewardGO = Picture("ButtonRewardGO", ui.GameOverRewardedButton.transform);
        ui.ButtonRewardGOBorder = Picture("ButtonRewardGOBorder", ui.GameOverRewardedButton.transform);
        ui.gameOver.SetActive(false);
        return ui;
    }

    private static Player ArrowPrefab()
    {
        // The arrow template starts 5 up at the origin, and its box collider is 1.5 long along z
        // and thin on x and y.
        var player = Prefab("Arrow").AddComponent<Player>();
        player.transform.position = new Vector3(0, 5, 0);
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1.5f);
        player.Speed = 150;
        player.SelfRotationSpeed = 1000;
        // distanceRatio is linear, Parabole rises from 0 to 1 at the midpoint and falls back to 0,
        // and Angle stays flat at 0.
        player.distanceRatio = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        player.Parabole = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        player.Angle = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        player.Arrow = Make("ArrowModel", player.transform);
        player.HitAnim = Make("HitAnim", player.transform).AddComponent<ParticleSystem>();
        player.HitAnim.gameObject.SetActive(false);
        player.Fire = Make("Fire", player.transform);
        player.Fire.SetActive(false);
        player.SkinContainer = Make("SkinContainer", player.transform);
        // The nock sits 0.75 behind the centre, at the back end of the 1.5-long collider. The skin
        // and both bow strings attach to it.
        var nock = Make("Nock", player.transform).transform;
        nock.localPosition = new Vector3(0, 0, -0.75f);
        player.SkinContainer.AddComponent<Skin>().stingAttach = nock;
        player.BowString = Make("BowString", player.transform);
        // The two strings end at x -1 and x 1, one on each side, and start from the nock.
        player.String1 = BowString("String1", player.BowString.transform, nock, new Vector3(-1, 0, 0));
        player.String2 = BowString("String2", player.BowString.transform, nock, new Vector3(1, 0, 0));
        return player;
    }

    private static BowString BowString(string name, Transform parent, Transform anchor, Vector3 end)
    {
        var line = Make(name, parent).AddComponent<LineRenderer>();
        // The line's start is read from the anchor's position at build time. BowString also keeps
        // the Anchor reference.
        line.SetPositions(new[] { anchor.position, end });
        var bowString = line.gameObject.AddComponent<BowString>();
        bowString.Anchor = anchor;
        return bowString;
    }

    /// <summary>
    /// A target: the Target and its centre circle on the root, the ring and centre colliders two
    /// levels down.
    /// </summary>
    private static Target TargetPrefab(string name, Transform parent)
    {
        // With no parent, the target is a standalone template. With a parent, as for the golden
        // target, it is built inside that prefab.
        GameObject root = parent == null ? Prefab(name) : Make(name, parent);
        var target = root.AddComponent<Target>();
        root.AddComponent<CircleCollider2D>().radius = 0.6f;
        // The colliders go under Board, so each one sits two levels below the Target.
        // GameManager.EndGame reaches the Target through collider.transform.parent.parent and
        // depends on this depth.
        var board = Make("Board", root.transform).transform;
        foreach (string tag in new[] { "Target", "TargetCenter" })
        {
            var collider = Make(tag, board);
            collider.tag = tag;
            // The ring collider is 4 by 4 and the centre collider is 1.2 by 1.2, both 0.5 deep.
            // EndGame checks the two tags to find the target.
            collider.AddComponent<BoxCollider>().size = tag == "Target" ? new Vector3(4, 4, 0.5f) : new Vector3(1.2f, 1.2f, 0.5f);
        }
        return target;
    }

    private static ScorePanel Panel(string name)
    {
        var panel = Make(name).AddComponent<ScorePanel>();
        // Each text child is a world-space TextMeshPro rather than a UI text, because EndGame
        // places the panel in the world beside the arrow.
        Func<string, TextMeshPro> text = n => Make(n, panel.transform).AddComponent<TextMeshPro>();
        panel.Score = text("Score");
        panel.Multiplier = text("Multiplier");
        panel.MultiplierShadow = text("MultiplierShadow");
        panel.MultiplierPerfect = text("MultiplierPerfect");
        panel.MultiplierPerfectShadow = text("MultiplierPerfectShadow");
        panel.GoldenMultiplier = text("GoldenMultiplier");
        panel.GoldenMultiplierShadow = text("GoldenMultiplierShadow");
        panel.Perfect = Make("Perfect", panel.transform);
        return panel;
    }

    private static ButtonUpgrade UpgradeButton(string name, Transform home)
    {
        var button = Make(name, home, true).AddComponent<ButtonUpgrade>();
        button.Level = Label("Level", button.transform);
        button.Amount = Label("Amount", button.transform);
        button.ButtonImage = Picture("Image", button.transform);
        button.ButtonImageBorder = Picture("Border", button.transform);
        button._buttonColor = new Color(0.2f, 0.6f, 1f);
        button._buttonBorderColor = new Color(0.1f, 0.3f, 0.5f);
        return button;
    }

    private static Gradient Colours(Color from, Color to)
    {
        // The gradient has only two keys, at 0 and 1, and values in between blend, so 0.5 gives
        // the midpoint of the two colours.
        return new Gradient { colorKeys = new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) } };
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent)
    {
        return Make(name, parent, true).AddComponent<Image>();
    }

    private static GameObject Prefab(string name)
    {
        return new GameObject(name) { isPrefab = true };
    }

    private static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        // A UI object must get its RectTransform when it is constructed; without the ui flag it
        // gets a plain Transform.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            // An object without a parent stays a scene root. Program's screen command lists such
            // roots when they are not RectTransforms.
            go.transform.SetParent(parent);
        }

        return go;
    }
}
