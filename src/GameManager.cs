/*
 * Holds the single game session. Awake registers the static instance, records a first-run date and
 * makes the first arrow; Start restores golds and the best score, pays passive golds and shows the
 * home screen. Update turns stick input into aiming and a launch, then only refreshes the score
 * until EndGame. EndGame pays golds by multiplier, raises the best, scatters coins, orbits the hit
 * target, counts down golden shots and checks skin progress. NextShot and the three reward methods
 * go through VoodooSauce ads before their effect. Golds, the best score, golden state and session
 * times all live in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using CnControls;
using UnityEngine;

/// <summary>
/// Runs a shot from the aim to the game over, and keeps the golds and the best score.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Player PlayerPrefab;
    public ParticleSystem PerfectAnimPrefab;
    public ScorePanel ScorePanel;
    public ScorePanel BestPanel;
    public SmoothFollow2 CameraFollow;
    public RotateAround CameraRotate;
    public int CoinCount = 5;

    public Player CurrentPlayer;
    public bool Started;
    public DateTime CreationDate;

    // The main arrow first, then the clones that the bonuses spawned.
    private List<Player> _swarm = new List<Player>();
    private Vector3 _lastStick;
    private bool _aiming;
    private int _lastGolds;
    private int _passiveGolds;

    void Awake()
    {
        instance = this;

        if (!PlayerPrefs.HasKey("CreationDate"))
        {
            PlayerPrefs.SetString("CreationDate", DateTime.Now.Ticks.ToString());
        }

        // Ticks are stored as a string because PlayerPrefs has no long type.
        CreationDate = new DateTime(long.Parse(PlayerPrefs.GetString("CreationDate")));
        // The arrow is made here, before Start or Update, so CurrentPlayer is already set when
        // they run.
        NewArrow();
    }

    void Start()
    {
        UIManager.instance.SetGold(GetGolds());
        UIManager.instance.SetScore(GetBest());
        BestPanel.SetScore(GetBest());
        BestPanel.SetAsBest();

        // One gold for each whole minute since the last session.
        string lastSession = PlayerPrefs.GetString("LastSession");
        // The new time is stored before the gap is computed from the old value. On first run the
        // key is empty and no golds are paid. A gap of 2 h 30 min 40 s truncates to 150 golds, and
        // a clock set back gives a negative count, which pays nothing.
        PlayerPrefs.SetString("LastSession", DateTime.Now.Ticks.ToString());
        if (lastSession != "")
        {
            _passiveGolds = (int)(DateTime.Now - new DateTime(long.Parse(lastSession))).TotalMinutes;
            if (_passiveGolds > 0)
            {
                AddGolds(_passiveGolds);
                UIManager.instance.ShowPassiveReward(_passiveGolds);
            }
        }

        UIManager.instance.ShowHome();
        VoodooSauce.ShowBanner();
    }

    /// <summary>
    /// Pulling the stick away from rest aims and fills the gauge; letting it go shoots.
    /// </summary>
    void Update()
    {
        if (Started)
        {
            UIManager.instance.SetScore(GetScore());
            return;
        }

        if (UIManager.instance.gameOver.activeSelf || !UIManager.instance.CanStartGame())
        {
            return;
        }

        var stick = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0f);
        // The 0.01 dead zone filters out stick noise. On the first frame past it, the home screen
        // hides.
        if (stick.magnitude > 0.01f)
        {
            if (!_aiming)
            {
                UIManager.instance.HideHome();
            }

            _aiming = true;
            // The last deflection is kept because the launch happens on the frame the stick reads
            // zero.
            _lastStick = stick;
            UIManager.instance.SetGauje(Mathf.Abs(stick.y));
        }
        else if (_aiming)
        {
            _aiming = false;
            // Golden mode is read at launch, and golden shots also show the Fire effect.
            CurrentPlayer.IsGolden = IsInGoldenMode();
            CurrentPlayer.Fire.SetActive(CurrentPlayer.IsGolden);
            CurrentPlayer.Launch(_lastStick);
            Started = true;
        }
    }

    public int GetGolds()
    {
        return PlayerPrefs.GetInt("Golds", 0);
    }

    public void AddGolds(int golds)
    {
        PlayerPrefs.SetInt("Golds", GetGolds() + golds);
        UIManager.instance.SetGold(GetGolds());
    }

    /// <summary>
    /// The current arrow's z in tens of world units.
    /// </summary>
    public int GetScore()
    {
        // For example, a z of 147 gives 14.7, which rounds to 15.
        return Mathf.RoundToInt(CurrentPlayer.transform.position.z / 10);
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt("Best", 0);
    }

    public int GetBest()
    {
        return GetBestScore();
    }

    public bool IsInGoldenMode()
    {
        return PlayerPrefs.GetInt("Golden", 0) == 1;
    }

    public void SpawnBonusPlayer()
    {
        Player clone = Instantiate(PlayerPrefab);
        clone.IsClone = true;
        // Clones fly beside the arrow, right and left in turn, further out each pair.
        clone.CloneOffset = new Vector3((_swarm.Count % 2 == 0 ? -2f : 2f) * ((_swarm.Count + 1) / 2), 0f, 0f);
        _swarm.Add(clone);
    }

    /// <summary>
    /// The next flying clone takes over as the main arrow; false when none is left.
    /// </summary>
    public bool SetNextInSwarmAsCurrent()
    {
        // This takes the first arrow in list order that is still flying, so the main arrow is
        // chosen if it has not planted.
        Player next = _swarm.Find(p => !p._planted);
        if (next == null)
        {
            return false;
        }

        next.IsClone = false;
        // CurrentPlayer now tracks this arrow, so GetScore and the camera follow it.
        CurrentPlayer = next;
        CameraFollow.target = next.transform;
        return true;
    }

    public void EndGame(bool inTarget, bool inCenter, bool golden)
    {
        Started = false;
        int score = GetScore();
        bool goldenArrow = IsInGoldenMode();
        // For example, a centre hit on a golden target gives 5×2 = 10, doubled to 20 with a golden
        // arrow. A miss gives 1, or 2 with a golden arrow. A score of 12 on a plain ring hit gives
        // 24 golds.
        int multiplier = (inTarget ? (golden ? 5 : 2) * (inCenter ? 2 : 1) : 1) * (goldenArrow ? 2 : 1);
        _lastGolds = score * multiplier;
        AddGolds(_lastGolds);
        UIManager.instance.SetScore(score);

        // The stored best is only ever raised, never lowered.
        if (score > GetBestScore())
        {
            PlayerPrefs.SetInt("Best", score);
            BestPanel.SetScore(score);
            BestPanel.SetAsBest();
        }

        Vector3 arrow = CurrentPlayer.transform.position;
        ScorePanel.SetScore(score, inTarget, inCenter, golden, goldenArrow);
        // The panel stands 2 to the side and 2.66 up, level with the arrow along z.
        ScorePanel.transform.position = new Vector3(2, 2.66f, arrow.z);

        for (int i = 0; i < CoinCount; i++)
        {
            GameObject coin = PoolingCoins.instance.GetCoin();
            // Coins spread within ±1 on x and between 0 and 2 above the arrow.
            coin.transform.position = arrow + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 2f), 0f);
            coin.SetActive(true);
        }

        if (inTarget)
        {
            // The hit target is the one by the arrow, or by the clone beside it.
            foreach (Collider collider in Physics.OverlapSphere(arrow, 3f))
            {
                if (collider.CompareTag("Target") || collider.CompareTag("TargetCenter"))
                {
                    // Tagged colliders sit under Board, which sits under the Target root, hence
                    // two parents up.
                    Target target = collider.transform.parent.parent.GetComponent<Target>();
                    if (inCenter)
                    {
                        target.ShowAnim();
                    }

                    // Following stops so that RotateAround can orbit the target for 2 seconds.
                    CameraFollow.target = null;
                    CameraRotate.target = target.transform;
                    CameraRotate.RotateDuring(2f);
                    break;
                }
            }
        }

        if (goldenArrow)
        {
            // For example, RewardGolden sets the count to 3. Successive shots leave 2, 1 and then
            // 0, and 0 turns golden mode off, giving three golden shots.
            int left = PlayerPrefs.GetInt("GoldenCount", 0) - 1;
            PlayerPrefs.SetInt("GoldenCount", left);
            if (left > 0)
            {
                UIManager.instance.ShowGoldenCounter(left);
            }
            else
            {
                PlayerPrefs.SetInt("Golden", 0);
                UIManager.instance.HideGoldenCounter();
            }
        }

        string cohort = VoodooSauce.GetPlayerCohort();
        // Only two cohorts take part, and the goal is compared with the arrow's raw z, not with
        // GetScore's value in tens.
        if ((cohort == "SkinProgress" || cohort == "ArrowBonusSkins") && arrow.z >= SkinProgressManager.instance.GetNextGoal())
        {
            SkinProgressManager.instance.LevelUp();
            List<SkinParameter.Skin> owned = InventoryManager.instance.GetPlayerSkinList();
            // The first skin in list order that the player lacks is unlocked. When all skins are
            // owned, the level still goes up but nothing unlocks.
            SkinParameter.Skin locked = InventoryManager.instance.GetSkinList().Find(s => !owned.Contains(s));
            if (locked != null)
            {
                InventoryManager.instance.UnlockSkin(locked.id);
            }

            UIManager.instance.ShowLevelUp();
        }

        SocialPlatformManager.instance.RegisterScore(GetBest());
        VoodooSauce.OnGamePlayed();
        UIManager.instance.ShowGameOver(_lastGolds);
    }

    /// <summary>
    /// The game-over button: an interstitial when allowed, then a new arrow at the start.
    /// </summary>
    public void NextShot()
    {
        // The reset runs inside the callback, so it waits until the interstitial path invokes it.
        VoodooSauce.ShowInterstitial(() =>
        {
            // Every arrow is destroyed before NewArrow, because NewArrow clears the list and would
            // lose track of the clones.
            foreach (Player arrow in _swarm)
            {
                Destroy(arrow.gameObject);
            }

            NewArrow();
            LevelManager.instance.ReinitBonus();
            UIManager.instance.ShowHome();
        });
    }

    /// <summary>
    /// The golden rewarded button: golden mode for as many shots as the counter shows.
    /// </summary>
    public void RewardGolden()
    {
        Rewarded(() =>
        {
            int count = UIManager.instance.GoldenCounter.Arrows.Length;
            PlayerPrefs.SetInt("Golden", 1);
            PlayerPrefs.SetInt("GoldenCount", count);
            UIManager.instance.ShowGoldenCounter(count);
            UIManager.instance.RewardedGoldenButton.SetActive(false);
        });
    }

    public void RewardGameOver()
    {
        // This pays the last game's golds a second time, doubling the total.
        Rewarded(() => AddGolds(_lastGolds));
    }

    public void RewardPassive()
    {
        Rewarded(() =>
        {
            AddGolds(_passiveGolds);
            UIManager.instance.HidePassiveReward();
        });
    }

    private void Rewarded(Action reward)
    {
        VoodooSauce.ShowRewardedVideo(rewarded =>
        {
            // Nothing is given when the video closes without a reward.
            if (rewarded)
            {
                reward();
            }
        });
    }

    private void NewArrow()
    {
        _swarm.Clear();
        CurrentPlayer = Instantiate(PlayerPrefab);
        _swarm.Add(CurrentPlayer);
        CameraFollow.target = CurrentPlayer.transform;
    }
}
