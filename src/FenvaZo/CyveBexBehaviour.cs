/*
 * Lazily creates one hidden holder object, kept across scene loads, and runs each delayed action
 * as a coroutine on it. WaitForSeconds counts scaled time, so a lower Time.timeScale delays the
 * action further.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FenvaZo
{
    /// <summary>
    /// Runs delayed actions on one hidden object that is kept across scene loads.
    /// </summary>
    public class CyveBexBehaviour : MonoBehaviour
    {
        private static CyveBexBehaviour _instance;

        public static void InvokeAfter(Action action, float seconds)
        {
            if (_instance == null)
            {
                GameObject holder = new GameObject("CyveBexBehaviour");
                // DontDestroyOnLoad keeps the holder, and the coroutines running on it, alive
                // through scene changes.
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<CyveBexBehaviour>();
            }

            _instance.StartCoroutine(RunAfter(action, seconds));
        }

        private static IEnumerator RunAfter(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
