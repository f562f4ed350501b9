/*
 * Streams the level ahead of the player by laying pooled track patterns end to end and placing
 * bands of random targets when the player comes within 500 units of the last ones. InitLevel lays
 * the first three patterns, and Update does nothing until it has run and a player exists. Bonus
 * pickups are placed for two cohorts and can be reset between runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public static LevelManager instance;
    public Target TargetPrefab;
    public GameObject BonusPrefab;
    /// <summary>
    /// True until the first pattern is spawned; while it is set, SpawnPattern keeps the pattern's
    /// own z and Update returns early.
    /// </summary>
    private bool _initialisation = true;
    public List<Pattern> Patterns = new List<Pattern>();
    private List<Pattern> _patterns = new List<Pattern>();
    /// <summary>
    /// Z up to which targets are placed; starting at 200, the first band covers about 200 to 700.
    /// </summary>
    private float _lastTargetZ = 200;

    private List<GameObject> _bonus = new List<GameObject>();

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        InitLevel();
        PlaceRandomTargets();
    }

    // Update is called once per frame
    void Update() {
        //Spawn new worlds and targets ahead of the player
        if (GameManager.instance.CurrentPlayer == null || _initialisation) {
            return;
        }

        if (_patterns.Count > 0) {
            // Spawns once the last pattern's start (z plus Offset) is no more than 500 units ahead
            // of the player.
            if (_patterns[_patterns.Count - 1].transform.position.z + _patterns[_patterns.Count - 1].Offset <= GameManager.instance.CurrentPlayer.transform.position.z + 500) {
                SpawnPattern();
            }
        }

        if (_lastTargetZ < GameManager.instance.CurrentPlayer.transform.position.z + 500) {
            PlaceRandomTargets();
        }
    }

    public void InitLevel() {
        foreach (Pattern pt in _patterns) {
            Destroy(pt.gameObject);
        }

        SpawnPattern(0);
        _initialisation = false;
        SpawnPattern(1);
        SpawnPattern(2);

        if (VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins") {
            SpawnBonus();
        }
    }

    public void ReinitLevel() {
    }

    public void PlaceRandomTargets() {
        float newZ = 0f;
        // From 200 this visits 200, 250, up to 700, eleven targets, each jittered by up to 10 in
        // z.
        for (int i = (int)_lastTargetZ; i <= _lastTargetZ + 500; i += 50) {
            Target trg = Instantiate(TargetPrefab);

            float randomX = Random.Range(-20f, 20f);
            float randomY = Random.Range(1f, 5f);
            float randomZ = Random.Range(i - 10f, i + 10f);
            newZ = randomZ;
            trg.transform.position = new Vector3(randomX, randomY, randomZ);
        }

        // The next band starts at the last jittered z, for example between 690 and 710 after the
        // first call.
        _lastTargetZ = newZ;
    }

    public void SpawnPattern(int patternId = -1) {
        if (patternId <= -1) {
            // The integer Range excludes its maximum, so the id stays within Patterns.
            patternId = Random.Range(0, Patterns.Count);
        }

        Pattern newPattern = LevelPooling.instance.GetWorld(patternId);

        newPattern.gameObject.SetActive(true);

        float newX = 0f;
        float newY = newPattern.transform.position.y;
        float newZ = 0f;

        if (_initialisation) {
            newZ = newPattern.transform.position.z;
        }
        else {
            // Puts the new start right after the previous end: previous z 100, Offset 10 and Size
            // 50 with new Offset 5 give z 155, a start of 160.
            newZ = _patterns[_patterns.Count - 1].transform.position.z + _patterns[_patterns.Count - 1].Offset + _patterns[_patterns.Count - 1].Size - newPattern.Offset;
        }

        newPattern.transform.position = new Vector3(newX, newY, newZ);

        _patterns.Add(newPattern);
    }

    public void SpawnBonus() {
        foreach (GameObject gO in _bonus) {
            Destroy(gO.gameObject);
        }
        _bonus.Clear();

        float newX = 0f;
        float newY = 0f;
        float newZ = 0f;



        float distanceMax = UpgradeManager.instance.GetDistanceToRun(UpgradeManager.instance.Level);
        for (int i = 0, bonusCount = UpgradeManager.instance.LevelBonus; i < bonusCount; i++) {
            // Picks a distance from max(100, a quarter of the run) to 200 short of its end, for
            // example 250 to 800 for a run of 1000.
            int distanceIndexToSpan = Mathf.RoundToInt(Random.Range(Mathf.Max(100, distanceMax / 4), distanceMax - 200));

            newY = GameManager.instance.CurrentPlayer.GetHeight(distanceIndexToSpan, distanceMax);
            // Distances where the player's height is 2.2 or less are skipped, so fewer than
            // LevelBonus pickups may appear.
            if (newY > 2.2f && distanceIndexToSpan > 50) {
                GameObject Bns = Instantiate(BonusPrefab);

                newZ = distanceIndexToSpan;

                // Lateral spread grows with height and distance: ±3 low and near, ±5 low and far,
                // ±10 above height 10.
                if (newY < 10f) {
                    if (distanceIndexToSpan < 350) {
                        newX = Random.Range(-3f, 3f);
                    }
                    else {
                        newX = Random.Range(-5f, 5f);
                    }
                }
                else {
                    newX = Random.Range(-10f, 10f);
                }

                Bns.transform.position = new Vector3(newX, newY, newZ);
                _bonus.Add(Bns);
            }
        }
    }

    public void ReinitBonus() {
        foreach (GameObject gO in _bonus) {
            gO.GetComponent<Bonus>().hasBeenTaken = false;
        }
    }
}
