using System.IO;
using System.Reflection;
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

    /// <summary>
    /// The text of a child of an active object, such as a button's Label or a row's NameText.
    /// </summary>
    protected static string TextIn(string name, string child = "Label")
    {
        return Child(Host.Find(name), child).GetComponent<Text>().text;
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector would.
    /// </summary>
    protected static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A descendant by name, hidden ones included.
    /// </summary>
    protected static GameObject Child(GameObject g, string name)
    {
        for (int i = 0; i < g.transform.childCount; i++)
        {
            GameObject c = g.transform.GetChild(i).gameObject;
            GameObject found = c.name == name ? c : Child(c, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The orbit line of a planetary orbit.
    /// </summary>
    protected static LineRenderer Line(GameObject orbit)
    {
        return Child(orbit, "PositionCenter").GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Searches a system by name and adds the first result to the orbit list.
    /// </summary>
    protected void AddSystem(string name)
    {
        Run("click SearchButton", "click RefineButton", "type NameField " + name, "click RefineDecideButton",
            "click SearchResultPanel(Clone)#1", "click AddButton", "click SearchCloseButton");
    }
}
