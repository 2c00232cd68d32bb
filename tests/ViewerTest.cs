using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the program (empty settings), driven by the start's typed commands.
/// </summary>
public abstract class ViewerTest
{
    protected readonly StringWriter screen = new StringWriter();
    protected readonly Host host;

    protected ViewerTest()
    {
        PlayerPrefs.DeleteAll();
        MyStaticObject.YearPerSecond = 0.01f;
        Scene.Start();
        host = new Host(screen);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Execute(line);
        }
    }

    protected static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }
}
