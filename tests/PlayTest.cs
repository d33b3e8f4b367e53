using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example with the given saved progress, and plays its commands.
/// </summary>
public abstract class PlayTest
{
    protected readonly StringWriter output = new StringWriter();

    protected static GameManager Game => GameManager.instance;

    protected void Start(params (string key, int value)[] prefs)
    {
        File.Delete("PlayerPrefs.txt");
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Application.platform = RuntimePlatform.LinuxPlayer;
        Console.SetOut(output);
        Program.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static bool Shown(GameObject parent, int child)
    {
        return parent.transform.GetChild(child).gameObject.activeSelf;
    }
}
