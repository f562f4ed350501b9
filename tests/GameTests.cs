/*
 * Plays whole shots through Game.Start and Game.Do, driving the scene with stick, release, wait
 * and click events. Results are read from the GameManager and UIManager singletons. A pull sets
 * the gauge, and a release starts the arrow with a speed set by the pull and the level. Waits then
 * let it fly until it plants in a target or on the ground. The game-over panel then shows the
 * score, multiplier and golds until NextShot resets the shot. Cohort and session prefs are written
 * in Game.Start's callback, so they are in place before the scene is built.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private static GameManager Manager => GameManager.instance;
    private static UIManager UI => UIManager.instance;

    [Fact]
    public void PullingTheStickAimsAndReleasingShoots()
    {
        Game.Start();
        Assert.False(UI.TargetBar.gameObject.activeSelf);
        // A half pull to the side: before release the home screen is gone, the tutorial shows and
        // the gauge reads 0.5.
        Game.Do("stick 0.5 -0.5");
        Assert.False(UI.Home.activeSelf);
        Assert.True(UI.TutoGame.activeSelf);
        Assert.Equal(0.5f, UI.Gauje.fillAmount);

        Game.Do("release");
        Assert.True(Manager.Started);
        // Speed 150 / 250 * the run: level 1's 300 times the half pull.
        Assert.Equal(150f / 250f * 150f, Game.Arrow._speed, 3);
        // The sideways half of the stick turns the arrow by -7.5 degrees, which Euler angles
        // report as 352.5.
        Assert.Equal(360f - 7.5f, Game.Arrow.transform.rotation.eulerAngles.y, 2);
    }

    [Theory]
    [InlineData("", 5f, 20f)]
    [InlineData("InvertedControl", 340f, 355f)]
    public void TheArrowSteersWithTheStickAndTheCameraFollows(string cohort, float minYaw, float maxYaw)
    {
        // The cohort decides whether steering is inverted: the same full right stick yaws the
        // arrow to 5–20 degrees normally and to 340–355 when inverted.
        Game.Start(() => PlayerPrefs.SetString("VoodooSauce_Cohort", cohort));
        Game.Do("stick 0 -1", "release", "stick 1 0", "wait 1");
        Transform arrow = Game.Arrow.transform;
        Assert.InRange(arrow.rotation.eulerAngles.y, minYaw, maxYaw);
        // The camera trails between 3 and 30 units behind the arrow.
        Assert.InRange(Manager.CameraFollow.transform.position.z, arrow.position.z - 30, arrow.position.z - 3);
        Assert.True(Manager.GetScore() > 10);
        Assert.Equal(Manager.GetScore().ToString(), UI.Score.text);
        // The target bar fills by distance over 250, compared to one decimal place.
        Assert.Equal(arrow.position.z / 250f, UI.TargetBar.ScoreGauge.fillAmount, 1);
    }

    [Theory]
    [InlineData(1.2f, false, 2, "X2", "")]
    [InlineData(0f, false, 4, "", "X4")]
    [InlineData(1.2f, true, 5, "X5", "")]
    public void AHitEndsTheGameWithItsMultiplier(float offsetY, bool golden, int multiplier, string shown, string perfect)
    {
        Game.Start();
        int games = 0;
        Game.Do("stick 0 -1", "release", "wait 0.5");
        // The target is put 10 ahead half a second into the flight and is met within the next half
        // second. Offset 1.2 is an off-centre X2, offset 0 a centre X4 shown as perfect, and a
        // golden off-centre hit gives X5.
        Target target = Game.TargetAhead(offsetY);
        target.IsGold = golden;
        Game.Do("wait 0.5");

        Assert.True(Game.Arrow._planted);
        Assert.False(Manager.Started);
        int score = Manager.GetScore();
        // The score is the target's distance in tens; for example, z 47 rounds to 5.
        Assert.Equal(Mathf.RoundToInt(target.transform.position.z / 10), score);
        Assert.Equal(score * multiplier, Manager.GetGolds());
        Assert.Equal((score * multiplier).ToString(), UI.textScoreGameOver.text);
        Assert.True(UI.gameOver.activeSelf);
        Assert.Equal(shown, Manager.ScorePanel.Multiplier.text);
        Assert.Equal(perfect, Manager.ScorePanel.MultiplierPerfect.text);
        // Only a perfect hit leaves a particle system playing under the target; the
        // null-conditional makes a missing one count as not playing.
        Assert.Equal(perfect != "", target.gameObject.GetComponentInChildren<ParticleSystem>()?.isPlaying == true);
        Assert.Equal(score, Manager.GetBest());
        // The best-score marker is placed at the score times 10 along the track.
        Assert.Equal(score * 10, Manager.BestPanel.transform.position.z);
        // Five coins burst out within 3 units of the planted arrow.
        Assert.Equal(5, Host.Live<Coin>().Count(c => Vector3.Distance(c.transform.position, Game.Arrow.transform.position) < 3));
        Assert.Equal(target.transform, Manager.CameraRotate.target);
    }

    [Fact]
    public void AMissOnTheGroundScoresTheDistanceOnceAndLaterHitsAreIgnored()
    {
        Game.Start();
        Game.ClearTargets();
        // With no targets the arrow comes down on the ground, and six seconds is enough for the
        // game to end.
        Game.Do("stick 0 -1", "release", "wait 6");

        Assert.True(UI.gameOver.activeSelf);
        int score = Manager.GetScore();
        Assert.InRange(score, 25, 30);
        Assert.Equal(score, Manager.GetGolds());
        Assert.Equal("", Manager.ScorePanel.Multiplier.text);

        Collider ring = Host.Live<Collider>().First(c => c.CompareTag("Target"));
        // A collision with a target-tagged collider reported after the end leaves golds unchanged,
        // so a shot is scored only once.
        Game.Arrow.OnCollisionEnter(new Collision { collider = ring, contacts = new[] { new ContactPoint() } });
        Assert.Equal(score, Manager.GetGolds());
    }

    [Fact]
    public void WorldSectionsAndTargetsAreLaidAheadOfTheArrow()
    {
        Game.Start();
        float[] worlds = Host.Live<Pattern>().Select(p => p.transform.position.z).ToArray();
        // Sections start at -50 and are laid 300 apart; 11 targets sit at the top level with no
        // parent.
        Assert.Equal(new[] { -50f, 250f, 550f }, worlds);
        Assert.Equal(11, Host.Live<Target>().Count(t => t.transform.parent == null));

        // Moving the arrow to z 400 makes two more sections appear at 850 and 1150, with targets
        // beyond 900. The z values are sorted so the check does not depend on listing order.
        Game.Arrow.transform.position = new Vector3(0, 5, 400);
        Game.Do("wait 0.1");
        worlds = Host.Live<Pattern>().Select(p => p.transform.position.z).OrderBy(z => z).ToArray();
        Assert.Equal(new[] { -50f, 250f, 550f, 850f, 1150f }, worlds);
        Assert.True(Host.Live<Target>().Max(t => t.transform.position.z) > 900);
    }

    [Fact]
    public void ABonusSpawnsACloneThatTakesOverWhenTheArrowMisses()
    {
        Game.Start(() => PlayerPrefs.SetString("VoodooSauce_Cohort", "ArrowBonus"));
        Game.ClearTargets();
        Bonus bonus = Host.Live<Bonus>().Single();
        Game.Do("stick 0 -1", "release", "wait 0.3");
        // The bonus is moved 10 ahead of the flying arrow so it is taken in the next half second.
        bonus.transform.position = Game.Arrow.transform.position + new Vector3(0, 0, 10);
        Game.Do("wait 0.5");

        Player main = Game.Arrow, clone = Host.Live<Player>().Single(p => p.IsClone);
        Assert.True(bonus.hasBeenTaken);
        // The clone flies 2 to the right of the main arrow.
        Assert.Equal(main.transform.position.x + 2, clone.transform.position.x, 3);

        Game.Do("wait 6");
        Assert.True(main._planted && clone._planted);
        // Once both have landed, Game.Arrow, the current player, is the clone.
        Assert.Same(clone, Game.Arrow);
        Assert.True(UI.gameOver.activeSelf);

        // NextShot resets the bonus and leaves a single player.
        Game.Do("click GameManager.NextShot");
        Assert.False(bonus.hasBeenTaken);
        Assert.Single(Host.Live<Player>());
    }

    [Fact]
    public void ACloneHittingATargetEndsTheGame()
    {
        Game.Start(() => PlayerPrefs.SetString("VoodooSauce_Cohort", "ArrowBonus"));
        Game.Do("stick 0 -1", "release", "wait 0.3");
        Host.Live<Bonus>().Single().transform.position = Game.Arrow.transform.position + new Vector3(0, 0, 10);
        Game.Do("wait 0.7");
        // The target sits 3 to the right, so the clone, flying 2 to the right, meets it while the
        // main arrow flies on. The clone's hit alone stops the game with X2.
        Game.TargetAhead(0).transform.position += new Vector3(3, 0, 0);
        Game.Do("wait 0.3");

        Assert.True(Host.Live<Player>().Single(p => p.IsClone)._planted);
        Assert.False(Game.Arrow._planted);
        Assert.False(Manager.Started);
        Assert.Equal("X2", Manager.ScorePanel.Multiplier.text);
    }

    [Fact]
    public void TheNextShotShowsAnInterstitialThenANewArrowAtHome()
    {
        Game.Start();
        Game.Do("stick 0 -1", "release", "wait 6");
        FenvaZo.CalvoVex.SetInterstitialAdsDisplayConditions(0, 0, 1);
        int shown = 0;
        Action<string> count = unit => shown++;
        // The handler counts the interstitials closed during NextShot and is removed straight
        // after, so later tests do not feed it.
        MoPubManager.onInterstitialDismissedEvent += count;
        Game.Do("click GameManager.NextShot");
        MoPubManager.onInterstitialDismissedEvent -= count;

        Assert.Equal(1, shown);
        // The new arrow waits at home at (0, 5, 0), ready for the next pull.
        Assert.Equal(new Vector3(0, 5, 0), Game.Arrow.transform.position);
        Assert.True(UI.Home.activeSelf);
        Assert.False(UI.gameOver.activeSelf);
        Game.Do("stick 0 -1", "release");
        Assert.True(Manager.Started);
    }

    [Fact]
    public void GoldenArrowsDoubleTheGoldsForAsManyShotsAsTheCounterShows()
    {
        Game.Start();
        Game.ClearTargets();
        Game.Do("click GameManager.RewardGolden");
        Assert.True(Manager.IsInGoldenMode());
        // The reward gives three golden shots, shown as X3, and hides its button meanwhile.
        Assert.Equal("X3", UI.GoldenCounter.counterTxt.text);
        Assert.False(UI.RewardedGoldenButton.activeSelf);

        for (int shot = 3; shot > 0; shot--)
        {
            int golds = Manager.GetGolds();
            Game.Do("stick 0 -1", "release");
            Assert.True(Game.Arrow.Fire.activeSelf);
            Game.Do("wait 6");
            // Each golden shot adds twice its score to the golds, and the counter stays visible
            // until the last one ends.
            Assert.Equal(golds + 2 * Manager.GetScore(), Manager.GetGolds());
            Assert.Equal(shot > 1, UI.GoldenCounter.gameObject.activeSelf);
            Game.Do("click GameManager.NextShot");
        }

        Assert.False(Manager.IsInGoldenMode());
        Assert.True(UI.RewardedGoldenButton.activeSelf);
    }

    [Fact]
    public void PassiveGoldsAndTheRewardedButtonsGiveGoldsOnceMore()
    {
        // A last session 5.5 minutes earlier gives 5 passive golds at start.
        Game.Start(() => PlayerPrefs.SetString("LastSession", DateTime.Now.AddMinutes(-5.5).Ticks.ToString()));
        Assert.Equal(5, Manager.GetGolds());
        Assert.Equal("5", UI.PassiveGenerationAmount.text);
        // A pull while the passive popup is open leaves the home screen in place.
        Game.Do("stick 0 -1", "wait 0.1");
        Assert.True(UI.Home.activeSelf);

        // The passive reward doubles the 5 to 10 and closes the popup.
        Game.Do("click GameManager.RewardPassive");
        Assert.Equal(10, Manager.GetGolds());
        Assert.False(UI.PassiveGenerationPopup.activeSelf);
        Game.ClearTargets();

        // With the skin list open, a pull also leaves the home screen in place.
        Game.Do("click UIManager.ToggleSkinList", "stick 0 -1", "wait 0.1");
        Assert.True(UI.Home.activeSelf);
        Game.Do("click UIManager.ToggleSkinList", "stick 0 -1", "release", "wait 6");
        int golds = Manager.GetGolds();
        Game.Do("click GameManager.RewardGameOver");
        // The game-over reward adds the shot's golds once more: the golds held minus the 10 held
        // before the shot.
        Assert.Equal(golds + (golds - 10), Manager.GetGolds());
    }

    [Fact]
    public void ASecondStartSeesTheFirstOnesSaves()
    {
        Game.Start();
        Game.ClearTargets();
        Game.Do("stick 0 -1", "release", "wait 6");
        string copy = System.IO.Path.GetTempFileName();
        // The saves file is copied and the copy becomes the save path. The second Host.Start then
        // loads what the first game saved, without Game.Start's wipe. The next Game.Start points
        // the path back through Setup.Saves.
        System.IO.File.Copy(Environment.GetEnvironmentVariable("GAME_PREFS"), copy, true);
        Environment.SetEnvironmentVariable("GAME_PREFS", copy);
        Host.Start(GameScene.Build);

        Assert.Equal(Manager.GetGolds().ToString(), UI.Gold.text);
        Assert.InRange(Manager.GetBest(), 25, 30);
        Assert.Equal(Manager.GetBest().ToString(), UI.Score.text);
    }
}
