// The start's host: builds the scene, runs its frames and follows typed commands that stand for a
// user's clicks and typing (README).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the scene from text commands. Main builds the scene through Scene.Start, then hands each
/// standard-input line to Execute until input ends or quit returns false. Execute splits a line
/// into a command word, a name and the rest, and then advances frames, holds mouse input, drives a
/// UI control found by object name, or prints the active hierarchy through Show. Bad input raises
/// CommandException, whose message goes to the output writer, and no frame runs for it. Any other
/// exception is logged and then followed by one second of frames, as after a control command that
/// succeeds.
/// </summary>
public class Host
{
    /// <summary>
    /// Receives command errors and Show's listings; Main passes Console.Out.
    /// </summary>
    private readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
    }

    public static void Main()
    {
        Scene.Start();
        Host host = new Host(Console.Out);
        string line;
        // The loop stops at the end of input, when ReadLine gives null, or when Execute returns
        // false for quit; all the work happens in the condition.
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
    }

    /// <summary>
    /// Follows one command; false after quit.
    /// </summary>
    public bool Execute(string line)
    {
        // Split keeps at most three parts, so rest holds everything after the name, spaces
        // included: "type NameField Kepler 22 b" gives name NameField and rest "Kepler 22 b".
        // TrimEnd drops the carriage return of Windows line ends.
        string[] words = line.TrimEnd('\r').Split(' ', 3);
        string name = words.Length > 1 ? words[1] : string.Empty;
        string rest = words.Length > 2 ? words[2] : string.Empty;
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "show":
                    // show takes all the text after "show " as one name, so names with spaces
                    // work; a bare show passes null and lists every root.
                    Show(words.Length > 1 ? line.TrimEnd('\r').Substring(5) : null);
                    return true;
                case "wait":
                    // With DeltaTime at 0.05, wait 2 runs 2 / 0.05 = 40 frames.
                    Frames(Number(name));
                    return true;
                case "scroll":
                    // scroll N holds only the wheel axis at N for one second, with the button up.
                    Hold(0f, 0f, Number(name), false);
                    return true;
                case "drag":
                    // drag X Y holds the mouse axes at X and Y, with the left button down, for one
                    // second.
                    Hold(Number(name), Number(rest), 0f, true);
                    return true;
                case "click":
                    // Control commands call the listeners directly and then break out to the
                    // second of frames below, so whatever the handler starts can run before the
                    // next command.
                    Control<Button>(name).onClick.Invoke();
                    break;
                case "type":
                    InputField field = Control<InputField>(name);
                    // The text is set before onEndEdit fires, so a listener that reads field.text
                    // sees the typed value as well as its argument.
                    field.text = rest;
                    field.onEndEdit.Invoke(rest);
                    break;
                case "choose":
                    Dropdown dropdown = Control<Dropdown>(name);
                    if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
                    {
                        throw new CommandException("Not a number: " + rest);
                    }
                    // The index counts from zero into the options and is not checked against their
                    // count here.
                    dropdown.value = index;
                    break;
                case "toggle":
                    Toggle toggle = Control<Toggle>(name);
                    if (rest != "on" && rest != "off")
                    {
                        throw new CommandException("Say on or off: " + rest);
                    }
                    toggle.isOn = rest == "on";
                    break;
                case "slide":
                    Slider slider = Control<Slider>(name);
                    slider.value = Number(rest);
                    break;
                default:
                    throw new CommandException("Unknown command: " + words[0]);
            }
        }
        catch (CommandException e)
        {
            // Every check above throws before any control or input is touched, so a reported
            // command leaves the world as it was and runs no frame.
            output.WriteLine(e.Message);
            return true;
        }
        catch (Exception e)
        {
            // As in Unity, a fault in a control's handler is logged and the program goes on.
            Debug.LogError(e);
        }
        // One second after a control command or a logged fault: 1 / 0.05 = 20 frames.
        Frames(1f);
        return true;
    }

    private static void Frames(float seconds)
    {
        // Rounding guards against float error in the division; zero or negative seconds run no
        // frame.
        for (int i = 0; i < Math.Round(seconds / Engine.DeltaTime); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Holds the mouse axes (and the left button) for the second that follows.
    /// </summary>
    private static void Hold(float x, float y, float wheel, bool button)
    {
        Input.SetMouseButton(0, button);
        Input.SetAxis("Mouse X", x);
        Input.SetAxis("Mouse Y", y);
        Input.SetAxis("Mouse ScrollWheel", wheel);
        Frames(1f);
        // Everything is put back to rest after the second, so frames of later commands see no
        // mouse motion or press.
        Input.SetMouseButton(0, false);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        Input.SetAxis("Mouse ScrollWheel", 0f);
    }

    private static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same under any locale; a comma decimal such as
        // "0,5" is rejected.
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            throw new CommandException("Not a number: " + text);
        }
        return value;
    }

    /// <summary>
    /// The active object NAME, or NAME#N: the N-th active one of that name in scene order.
    /// </summary>
    public static GameObject Find(string name)
    {
        string plain = name;
        int n = 1;
        int hash = name.LastIndexOf('#');
        // hash > 0 keeps a leading '#' as part of the name; OKButton#2 looks for the second active
        // object named OKButton.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
        {
            plain = name.Substring(0, hash);
        }
        foreach (GameObject g in Engine.SceneObjects())
        {
            // --n counts only matching names, so it reaches zero at the N-th one, or the first
            // when there is no suffix; inactive objects are not in SceneObjects and can't be
            // found.
            if (g.name == plain && --n == 0)
            {
                return g;
            }
        }
        throw new CommandException("No active object named " + name);
    }

    private static T Control<T>(string name) where T : Component
    {
        T control = Find(name).GetComponent<T>();
        // A missing component turns into a message naming the object and the wanted type, e.g.
        // "SearchButton is not a Toggle".
        if (control == null)
        {
            throw new CommandException(name + " is not a " + typeof(T).Name);
        }
        return control;
    }

    private void Show(string name)
    {
        if (name == null)
        {
            foreach (GameObject root in Engine.Roots())
            {
                Show(root, 0);
            }
        }
        else
        {
            Show(Find(name), 0);
        }
    }

    /// <summary>
    /// An active object, one a line indented by depth, with what it shows.
    /// </summary>
    private void Show(GameObject g, int depth)
    {
        // activeSelf is checked, so an inactive object is left out with its whole subtree.
        if (!g.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + g.name);
        Text text = g.GetComponent<Text>();
        InputField field = g.GetComponent<InputField>();
        Toggle toggle = g.GetComponent<Toggle>();
        Dropdown dropdown = g.GetComponent<Dropdown>();
        Image image = g.GetComponent<Image>();
        LineRenderer orbit = g.GetComponent<LineRenderer>();
        MeshFilter mesh = g.GetComponent<MeshFilter>();
        Renderer renderer = g.GetComponent<Renderer>();
        // Each part is added only when its component is present, so one line lists everything the
        // object shows after its indented name.
        line.Append(text != null ? "  text \"" + text.text + "\"" : "");
        line.Append(field != null ? "  field \"" + field.text + "\"" : "");
        line.Append(toggle != null ? "  toggle " + (toggle.isOn ? "on" : "off") : "");
        line.Append(dropdown != null ? "  dropdown \"" + dropdown.captionText.text + "\"" : "");
        line.Append(image != null ? "  image " + image.color : "");
        line.Append(orbit != null ? "  line " + orbit.positionCount + " points " + orbit.startColor : "");
        line.Append(mesh != null && mesh.mesh != null ? "  mesh " + mesh.mesh.vertices.Length + " vertices" : "");
        // Objects with a LineRenderer skip the material part, since the line part already gives
        // their colour.
        line.Append(renderer != null && orbit == null && renderer.sharedMaterial != null ? "  material " + renderer.sharedMaterial.color : "");
        // Position is printed for every object with a Renderer, line renderers included.
        line.Append(renderer != null ? "  at " + g.transform.localPosition : "");
        RectTransform rect = g.transform as RectTransform;
        // Rects whose anchorMax is (0, 0) get no anchors part; others print two decimals, so the
        // first colour swatch reads (0.10, 0.40)-(0.22, 0.60).
        line.Append(rect != null && !rect.anchorMax.Equals(Vector2.zero) ? string.Format(CultureInfo.InvariantCulture, "  anchors ({0:F2}, {1:F2})-({2:F2}, {3:F2})",
            rect.anchorMin.x, rect.anchorMin.y, rect.anchorMax.x, rect.anchorMax.y) : "");
        output.WriteLine(line);
        // Children are listed one level deeper, two more spaces each.
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Show(g.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}

/// <summary>
/// A command line that the host can't follow.
/// </summary>
public class CommandException : Exception
{
    public CommandException(string message) : base(message)
    {
    }
}
