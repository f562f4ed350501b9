/*
 * Checks components that run on the host's frame loop, with no input events. Each test either
 * starts the full scene through Game.Start or builds a bare object with Make and advances time by
 * hand. Host.Step advances one frame and Host.Run a span of seconds, so each assertion sees what
 * the components' per-frame logic did in that time. HideForPlatform reads its platform from an
 * environment variable that its test sets just for one step.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first commit's components that the engine alone drives, run by the engine stand-in.
/// </summary>
public class EngineTests
{
    /// <summary>
    /// Builds a fresh GameObject named after the component type and places it before adding the
    /// component, so the component starts at that position.
    /// </summary>
    private static T Make<T>(Vector3 position) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    [Fact]
    public void TheBowStringFollowsItsAnchor()
    {
        Game.Start();
        BowString bowString = Game.Arrow.String1;
        LineRenderer line = bowString.GetComponent<LineRenderer>();
        // The second point is read before the arrow moves, so the last assertion shows that only
        // point 0 tracks the anchor.
        Vector3 end = line.GetPosition(1);
        Game.Arrow.transform.position += new Vector3(0, 1, 0);
        // One frame lets the string copy its anchor's new position into point 0.
        Host.Step();
        Assert.Equal(bowString.Anchor.position, line.GetPosition(0));
        Assert.Equal(end, line.GetPosition(1));
    }

    [Fact]
    public void AnEmptyGaugeHidesItsBorderAndAFilledOneTakesTheGradientsColours()
    {
        Game.Start();
        Gauge gauge = Host.Live<Gauge>().Single();
        // Right after start nothing is pulled, so the border is hidden.
        Assert.False(gauge.GaugeBarBorder.gameObject.activeSelf);
        // A full pull and one 0.02 s frame fill the gauge, so both colours must match their
        // gradients at 1, the full end.
        Game.Do("stick 0 -1", "wait 0.02");
        Assert.True(gauge.GaugeBarBorder.gameObject.activeSelf);
        Assert.Equal(gauge.Colors.Evaluate(1), gauge.GaugeBar.color);
        Assert.Equal(gauge.BorderColors.Evaluate(1), gauge.GaugeBarBorder.color);
    }

    [Theory]
    [InlineData("IPhonePlayer", true, false)]
    [InlineData("Android", true, true)]
    public void HideForPlatformHidesOnTheFlaggedPlatform(string platform, bool hideOnIOS, bool shown)
    {
        Environment.SetEnvironmentVariable("GAME_PLATFORM", platform);
        var hide = Make<HideForPlatform>(Vector3.zero);
        hide.HideOnIOS = hideOnIOS;
        Host.Step();
        // The variable is cleared before the assertion, so a failing check cannot leave it set for
        // later tests.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        Assert.Equal(shown, hide.gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraClosesOnItsTargetWithLag()
    {
        var follow = Make<SmoothFollow2>(Vector3.zero);
        follow.target = new GameObject("Target").transform;
        follow.target.position = new Vector3(10, 0, 20);
        // The positions are compared as formatted strings, so small float error from the damped
        // step does not fail the check.
        Host.Step();
        // A tenth of the way (damping 5 × 0.02 s) to 3 above and 3 behind the target.
        Assert.Equal(new Vector3(1, 0.3f, 1.7f).ToString(), follow.transform.position.ToString());
    }

    [Fact]
    public void RotateAroundLiftsAndCirclesItsTargetForTheGivenSeconds()
    {
        var rotate = Make<RotateAround>(new Vector3(0, 0, -10));
        rotate.target = new GameObject("Target").transform;
        rotate.RotateDuring(1f);
        // The object starts 10 from the target and is lifted to y 3 at once, before any frame
        // runs.
        Assert.Equal(3f, rotate.transform.position.y);
        Host.Run(0.5f);
        Vector3 moving = rotate.transform.position;
        // Half a second into the one-second spin it has swung past x 4, while staying about 10
        // from the target in the ground plane.
        Assert.True(moving.x > 4);
        Assert.InRange(Vector2.Distance(new Vector2(moving.x, moving.z), new Vector2(0, 0)), 9.5f, 11f);
        Host.Run(1f);
        Vector3 stopped = rotate.transform.position;
        // Once the duration is over, more time leaves the position unchanged.
        Host.Run(0.5f);
        Assert.Equal(stopped, rotate.transform.position);
    }

    [Fact]
    public void ACoinTurnsItsColliderOnAfterASecondAndFadesOutAfterThree()
    {
        Game.Start();
        GameObject coin = PoolingCoins.instance.GetCoin();
        coin.SetActive(true);
        Assert.False(coin.GetComponent<BoxCollider>().enabled);
        // The collider switches on one second after the coin is activated.
        Host.Run(1f);
        Assert.True(coin.GetComponent<BoxCollider>().enabled);
        // 2.1 more seconds pass the three-second mark with a small margin, and by then the coin's
        // alpha is 0 and the coin is off.
        Host.Run(2.1f);
        Assert.False(coin.activeSelf);
        Assert.Equal(0f, coin.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void TheMenuOpensThenClosesAndHidesItsContentHalfASecondLater()
    {
        Game.Start();
        Menu menu = Host.Live<Menu>().Single();
        Assert.False(menu.SettingContent.activeSelf);
        // Half a second lets the opening finish: content shown, first icon opaque, settings icon
        // turned to 270 degrees (checked to one decimal place).
        Game.Do("click Menu.TriggerMenu", "wait 0.5");
        Assert.True(menu.SettingContent.activeSelf);
        Assert.Equal(1f, menu.Icons[0].color.a);
        Assert.Equal(270f, menu.SettingIcon.transform.rotation.eulerAngles.z, 1);
        // Closing keeps the content shown through 0.4 s and hides it only once the half second is
        // up.
        Game.Do("click Menu.TriggerMenu", "wait 0.4");
        Assert.True(menu.SettingContent.activeSelf);
        Game.Do("wait 0.1");
        Assert.False(menu.SettingContent.activeSelf);
        Assert.Equal(0f, menu.Icons[0].color.a);

        // Three quick clicks end open, and the content is still shown after 0.6 s, so the hide
        // queued by the closing click does not outlast the reopening.
        Game.Do("click Menu.TriggerMenu", "click Menu.TriggerMenu", "click Menu.TriggerMenu", "wait 0.6");
        Assert.True(menu.SettingContent.activeSelf);
    }

    [Fact]
    public void ABonusLeavesASpotTouchingATargetAndFallsBackToTheMiddle()
    {
        Game.Start();
        // With the targets cleared, the ring built here is the only target the bonus is placed
        // against; a bonus on it moves aside to beyond x 2.5.
        Game.ClearTargets();
        var ring = Make<BoxCollider>(new Vector3(0, 3, 100));
        ring.gameObject.tag = "Target";
        var bonus = Make<Bonus>(new Vector3(0, 3, 100));
        bonus.Reposition();
        Assert.True(Math.Abs(bonus.transform.position.x) > 2.5f);

        // A ring 40 wide covers the side spots, so the second bonus falls back to x 0.
        ring.size = new Vector3(40, 1, 1);
        var blocked = Make<Bonus>(new Vector3(3, 3, 100));
        blocked.Reposition();
        Assert.Equal(0f, blocked.transform.position.x);
    }

    [Fact]
    public void TheCentreIsTheScaledCircleAroundTheTarget()
    {
        var target = Make<Target>(new Vector3(0, 2, 10));
        target.gameObject.AddComponent<CircleCollider2D>().radius = 0.6f;
        // The point lies 1 off in z, yet x 0.5 counts as inside a 0.6 radius and x 0.7 does not.
        // So only the offset across the target is measured.
        Assert.True(target.IsInCenter(new Vector3(0.5f, 2, 9)));
        Assert.False(target.IsInCenter(new Vector3(0.7f, 2, 9)));
        // Doubling the scale makes the radius 1.2, so x 1.1 is inside.
        target.transform.localScale = new Vector3(2, 2, 2);
        Assert.True(target.IsInCenter(new Vector3(1.1f, 2, 9)));
    }
}
