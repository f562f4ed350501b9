using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one scene and one frame loop for the whole process, as Unity does,
// so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>
    /// The tests' saves go to a file of their own, never to the player's.
    /// </summary>
    [ModuleInitializer]
    internal static void Saves()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
    }
}
