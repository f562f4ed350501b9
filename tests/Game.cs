using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game's scene, built by the start's own code, on fresh saves, and plays host events.
/// </summary>
static class Game
{
    public static void Start(Action saves = null)
    {
        Setup.Saves();
        PlayerPrefs.DeleteAll();
        saves?.Invoke();
        UnityEngine.Random.InitState(7);
        Host.Start(GameScene.Build);
    }

    /// <summary>
    /// Takes the targets off the track, so that a shot ends on the ground.
    /// </summary>
    public static void ClearTargets()
    {
        foreach (Target target in Host.Live<Target>().ToList())
        {
            UnityEngine.Object.Destroy(target.gameObject);
        }
    }

    public static void Do(params string[] events)
    {
        foreach (string line in events)
        {
            Program.Execute(line);
        }
    }

    public static Player Arrow => GameManager.instance.CurrentPlayer;

    /// <summary>
    /// Puts a target straight in the flying arrow's path, its centre moved up by offsetY.
    /// </summary>
    public static Target TargetAhead(float offsetY)
    {
        Target target = UnityEngine.Object.Instantiate(LevelManager.instance.TargetPrefab);
        target.transform.position = Arrow.transform.position + new Vector3(0, offsetY, 10);
        return target;
    }
}
