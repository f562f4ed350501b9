/*
 * Drives the game from text. Main builds the scene through Host, then reads commands from standard
 * input until the stream ends, running each one and printing the message of any failure without
 * stopping. Execute maps each command onto the input axes, elapsed time, the random seed, a
 * reflective method call, or a dump of visible texts and root positions. Click finds a live
 * component by its type name and invokes one of its public methods.
 */
using System;
using System.Linq;
using System.Reflection;
using CnControls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene and plays the host's part, one event a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start(GameScene.Build);
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Invoke wraps a called method's exception in a TargetInvocationException, so the
                // inner exception carries the useful message.
                System.Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// stick X Y, release, wait SECONDS, click Type.Method [arg], seed N, screen.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "stick":
            case "release":
                // stick needs both numbers. With fewer than three words, and always for release,
                // both axes go to 0, which GameManager.Update reads as letting go and fires the
                // arrow.
                CnInputManager.SetAxis("Horizontal", words.Length > 2 ? float.Parse(words[1]) : 0f);
                CnInputManager.SetAxis("Vertical", words.Length > 2 ? float.Parse(words[2]) : 0f);
                Host.Step();
                break;
            case "wait":
                Host.Run(float.Parse(words[1]));
                break;
            case "seed":
                // Fixing the seed makes Random.Range calls repeatable, such as the coin scatter in
                // GameManager.EndGame.
                UnityEngine.Random.InitState(int.Parse(words[1]));
                break;
            case "click":
                Click(words[1].Split('.'), words.Length > 2 ? words[2] : null);
                break;
            case "screen":
                foreach (Component component in Host.Live<Component>())
                {
                    // Both UI Text and TextMeshPro texts are printed, and empty ones are skipped.
                    string text = (component as Text)?.text ?? (component as TMP_Text)?.text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        System.Console.WriteLine(component.gameObject.name + ": " + text);
                    }
                }

                // After the texts, each scene root that is not a UI object is printed with its
                // world position.
                foreach (Transform world in Host.Live<Transform>().Where(t => t.parent == null && !(t is RectTransform)))
                {
                    System.Console.WriteLine(world.gameObject.name + " " + world.position);
                }

                break;
            case "":
                break;
            default:
                throw new ArgumentException("unknown event: " + line);
        }
    }

    /// <summary>
    /// What a UI button does: calls a public method on the scene's active component.
    /// </summary>
    private static void Click(string[] name, string argument)
    {
        // Components are matched by simple type name, and the first live component of that type is
        // used.
        Component target = Host.Live<Component>().FirstOrDefault(c => c.GetType().Name == name[0]);
        if (target == null)
        {
            throw new ArgumentException("no active " + name[0]);
        }

        MethodInfo method = target.GetType().GetMethod(name[1], BindingFlags.Instance | BindingFlags.Public);
        // Only the first parameter is looked at. The argument is passed as the raw string unless
        // that parameter is a Dropdown, in which case the first live Dropdown gets the parsed
        // index and is passed instead.
        Type parameter = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
        object value = argument;
        if (parameter == typeof(Dropdown))
        {
            var dropdown = Host.Live<Dropdown>().First();
            dropdown.value = int.Parse(argument);
            value = dropdown;
        }

        // A method with no parameters is invoked with no arguments, as in click
        // GameManager.NextShot.
        method.Invoke(target, parameter == null ? null : new[] { value });
    }
}
