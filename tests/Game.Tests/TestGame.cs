using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GalneLor.Helpers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as Main does, each time with a persistentDataPath of its own, and drives it with
/// the player's commands.
/// </summary>
public static class TestGame
{
    public static void NewDataPath()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        ForgetOptions();
    }

    /// <summary>
    /// Options are cached for the process's life; a restarted program reads them again.
    /// </summary>
    public static void ForgetOptions()
    {
        typeof(ApplicationState).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        TimeHelper.isPaused = false;
    }

    public static void Start()
    {
        Player.LoadScene(MainScene.Build);
    }

    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Player.Execute(command, output);
        }
        return output.ToString();
    }

    public static void ToMainMenu()
    {
        Run("wait 1", "click Skip", "wait 1", "click Skip", "wait 1");
    }

    /// <summary>
    /// A new game, past the intro, on its first turn.
    /// </summary>
    public static void NewGame()
    {
        NewDataPath();
        Start();
        ToMainMenu();
        Run("click NewGame", "wait 1", "click Skip", "click Skip", "click Skip", "wait 1");
    }

    public static bool Shows(string name)
    {
        return Player.Look().Split('\n').Any(line => line.TrimStart().StartsWith(name));
    }

    /// <summary>
    /// A game on its first turn, made as a new game makes it, without the menus.
    /// </summary>
    public static GameState Scenario()
    {
        NewDataPath();
        Start();
        GameState game = new GameState();
        game.SetDefaultScenarioState();
        GameManager.Instance.StartGame(game);
        return game;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static object Field(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new ArgumentException(name);
    }
}
