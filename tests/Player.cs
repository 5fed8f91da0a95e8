using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host, as a player types, and keeps what it printed.</summary>
public abstract class Player
{
    static StringWriter output;

    /// <summary>Starts afresh and plays on to the scene (Intro, Menu or Game); returns what it printed.</summary>
    protected static string Start(string scene)
    {
        Console.SetOut(output = new StringWriter());
        Program.Start();
        return Do() + (scene == "Intro" ? "" : Do("valid", "valid", "valid", "wait 1")) + (scene == "Game" ? Do("valid", "wait 1") : "");
    }

    /// <summary>Types the lines; returns what was printed since the last call.</summary>
    protected static string Do(params string[] lines)
    {
        foreach (string line in lines) Program.Do(line);
        string printed = output.ToString();
        Console.SetOut(output = new StringWriter());
        return printed;
    }

    protected static T[] All<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

    protected static Color Tint(Machine machine) => machine.GetComponentInChildren<MeshRenderer>().material.GetColor("_ColorTint");
}
