using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene as the program does and plays it through its commands.</summary>
public class Play : IDisposable
{
    public readonly List<string> Lines = new List<string>();
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    public Play(int testLevel = 0) { Launch(testLevel); }

    /// <summary>A launch (again) on the same prefs file, as a new process.</summary>
    public void Launch(int testLevel = 0)
    {
        Engine.Output = Lines.Add;
        Commands.PrefsFile = Prefs;
        Scene.Build(Prefs, testLevel, 7);
        Engine.RunFrames(15);
    }

    public void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }

    /// <summary>What the commands print from now on.</summary>
    public string Output(params string[] commands)
    {
        int from = Lines.Count;
        Run(commands);
        return string.Join("\n", Lines.Skip(from));
    }

    public static T Get<T>() where T : Component
    {
        return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }

    /// <summary>Runs frames until the condition holds, at most the given seconds of frames.</summary>
    public static void Until(Func<bool> done, float seconds = 30f)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
        Assert.True(done(), "timed out");
    }

    /// <summary>The level 1 guide as a player follows it: release, hold, release, hold at the corners.</summary>
    public void FollowGuide()
    {
        Run("click SignInDlg.Btn_OnSignInClick", "click MainWindow.Btn_OnStartGameClick");
        Until(() => Shown("NextButton"));
        Run("click GuideDlg.Btn_OnNextStepClick");
        for (int step = 1; step <= 4; step++)
        {
            Until(() => GuideMgr.Instance.Step == step);
            Run(step % 2 == 1 ? "down" : "up");
        }
    }

    /// <summary>Steers as a player would: hold at a corner after a forward piece, let go after a right one.</summary>
    public static void Drive(Func<bool> done, float seconds = 40f)
    {
        Until(() => SceneControl.Instance.isPlaying);
        Vector3 last = Player.Instance.revivePos;
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            if (Player.Instance.revivePos != last)
            {
                last = Player.Instance.revivePos;
                GameObject turn = Engine.Objects.First(g => g.activeInHierarchy && g.tag.EndsWith("_road") && g.transform.position.x == last.x && g.transform.position.z == last.z);
                Engine.SetPointer(turn.tag == "f_road");
            }
            Engine.Frame();
        }
        Assert.True(done(), "timed out");
    }

    public void SetPref(string key, string value)
    {
        var lines = File.ReadAllLines(Prefs).Where(l => !l.Contains(" " + key + " = ")).ToList();
        lines.Add("string " + key + " = " + value);
        File.WriteAllLines(Prefs, lines);
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        File.Delete(Prefs);
    }
}
