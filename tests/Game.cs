using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the player does, from a fresh start with preferences of its own, and keeps what it printed.</summary>
public abstract class Game : IDisposable
{
    readonly TextWriter standardOutput = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    protected Game()
    {
        Console.SetOut(output);
        Scenes.Register();
        PlayerPrefs.path = prefs;
    }

    public void Dispose()
    {
        Console.SetOut(standardOutput);
        File.Delete(prefs);
    }

    /// <summary>A new run of the app: the splash, as always first, then the given scene.</summary>
    protected static void Start(string scene)
    {
        Engine.Reset();
        Engine.Load("Splash");
        if (scene != "Splash")
        {
            Go(scene);
        }
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    protected static void Go(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs the player's commands and gives what they printed.</summary>
    protected string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Player.Do(command);
        }
        return output.ToString().Substring(start);
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected string Printed => output.ToString();

    /// <summary>Answers the sum that the child lock asks, rightly or wrongly.</summary>
    protected string Answer(bool right)
    {
        Assert.True(Shown("ChildLockPanel"));
        int sum = ChildLockManager.Instance().numberLeft + ChildLockManager.Instance().numberRight;
        return Do("press " + (right ? sum : sum % 9 + 1));
    }

    protected static string Tap(GameObject target)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y);
    }

    /// <summary>Runs frames until a balloon whose pop script T is on rises well inside the screen, with nothing over its centre.</summary>
    protected static GameObject Rising<T>() where T : Behaviour
    {
        for (int frame = 0; frame < 3000; frame++)
        {
            Engine.Step();
            foreach (GameObject g in Engine.Objects)
            {
                if (g.activeInHierarchy && g.GetComponent<T>() is T pop && pop.enabled && Math.Abs(g.transform.position.y) < 3
                    && Physics2D.OverlapPoint(g.transform.position) == g.GetComponent<Collider2D>())
                {
                    return g;
                }
            }
        }
        throw new Exception("no balloon rose");
    }

    protected static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.02f, expected + 0.02f);
}
