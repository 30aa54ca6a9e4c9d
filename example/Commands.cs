/*
 * Turns one typed line into player input or inspector edits on the running scene, so the console
 * loop and the tests drive the game the same way. Run splits the line on spaces and dispatches on
 * the first word. The mouse commands move, press and release through Engine, then step frames so
 * the event system, mouse messages and Update react before the next line. Every command that names
 * an object resolves it through Find. Set writes a public script field by reflection, and Show
 * prints a subtree with each script's public fields through Text. Argument, format and index
 * errors are printed; any other exception leaves Run.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's mouse and the editor's inspector, one typed line at a time.</summary>
public static class Commands
{
    /// <summary>
    /// Mouse position for the word "none", far from the objects the scene places near the origin,
    /// so hover and drag can point at empty space.
    /// </summary>
    static readonly Vector3 Nowhere = new Vector3(-1000, -1000, 0);

    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps doubled spaces from making empty words, so a blank line gives
        // zero words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        try
        {
            switch (words[0])
            {
                case "frames":
                    // A count of zero or less runs no frame; a missing count throws
                    // IndexOutOfRangeException, caught below.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Engine.Frame();
                    }
                    break;

                case "press":
                    // The pressed button's listeners run directly, then one frame lets scripts see
                    // the effect.
                    Button button = Find(words[1]).GetComponent<Button>() ?? throw new ArgumentException(words[1] + " is no button");
                    button.onClick.Invoke();
                    Engine.Frame();
                    break;

                case "drag":
                    // Both positions are found before the button goes down, so an unknown name
                    // throws without leaving the left button held.
                    Vector3 to = Position(words[2]);
                    Engine.MoveMouse(Position(words[1]));
                    Engine.PressMouse(0);
                    // The first frame sees the button go down and starts the drag, the second sees
                    // the move, the third sees the release and drops, and the last lets scripts
                    // update after the drop.
                    Engine.Frame();
                    Engine.MoveMouse(to);
                    Engine.Frame();
                    Engine.ReleaseMouse(0);
                    Engine.Frame();
                    Engine.Frame();
                    break;

                case "hover":
                    Engine.MoveMouse(Position(words[1]));
                    Engine.Frame();
                    break;

                case "click":
                    // The button number is parsed first so a bad one fails before the mouse moves;
                    // no frame follows the release, so the next command's frame is the first to
                    // see it.
                    int mouseButton = int.Parse(words[2]);
                    Engine.MoveMouse(Position(words[1]));
                    Engine.PressMouse(mouseButton);
                    Engine.Frame();
                    Engine.ReleaseMouse(mouseButton);
                    break;

                case "set":
                    Set(Find(words[1]), words[2], words[3]);
                    break;

                case "show":
                    foreach (GameObject go in words.Length > 1 ? new[] { Find(words[1]) } : Engine.Hierarchy().Where(go => go.transform.parent == null).ToArray())
                    {
                        Show(go.transform, "");
                    }
                    break;

                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Too few words shows up as an index error and prints the whole line; the other two
            // print their message, such as "unknown object: X".
            Console.WriteLine(e is IndexOutOfRangeException ? "cannot run: " + line : e.Message);
        }
    }

    /// <summary>An object by name, active or not; a path such as cell_0_0/bees/FixerBee picks one of many.</summary>
    public static GameObject Find(string path)
    {
        // The first name is matched against every object at any depth, in hierarchy order, and
        // each later name only against direct children; once a step fails, found stays null to the
        // end.
        string[] names = path.Split('/');
        Transform found = Engine.Hierarchy().FirstOrDefault(go => go.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            found = found?.Find(name);
        }
        return found != null ? found.gameObject : throw new ArgumentException("unknown object: " + path);
    }

    static Vector3 Position(string name)
    {
        // An object that is itself named "none" cannot be used as a mouse target.
        return name == "none" ? Nowhere : Find(name).transform.position;
    }

    static void Set(GameObject go, string fieldName, string value)
    {
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            // GetField with only a name sees public fields only; the first script in component
            // order that has the field takes the value.
            FieldInfo field = script.GetType().GetField(fieldName);
            if (field != null)
            {
                // Enum names are parsed case-sensitively; other values go through the invariant
                // culture, so "0.5" uses a dot. A type Convert cannot reach throws
                // InvalidCastException, which Run does not catch.
                field.SetValue(script, field.FieldType.IsEnum
                    ? Enum.Parse(field.FieldType, value)
                    : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                return;
            }
        }
        throw new ArgumentException("no field " + fieldName + " on " + go.name);
    }

    static void Show(Transform transform, string indent)
    {
        GameObject go = transform.gameObject;
        string line = indent + go.name + (go.activeSelf ? " active" : " inactive") + " pos " + transform.position + " scale " + transform.localScale;
        if (transform.rotation.eulerAngles.z != 0)
        {
            line += " rot " + transform.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture);
        }
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            // "drawn" needs the renderer enabled and every ancestor active, while the state
            // printed before it is the object's own flag.
            line += " sprite " + Text(renderer.sprite) + (renderer.enabled && go.activeInHierarchy ? " drawn" : " not drawn");
        }
        Console.WriteLine(line);

        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            Console.WriteLine(indent + "  " + script.GetType().Name + ":" + string.Concat(
                script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => " " + f.Name + "=" + Text(f.GetValue(script)))));
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }

    static string Text(object value)
    {
        if (value is UnityEngine.Object o)
        {
            return o ? o.name : "null";
        }
        if (value is Array array)
        {
            // Arrays print recursively, so an int array {1, 2} gives "[1, 2]".
            return "[" + string.Join(", ", array.Cast<object>().Select(Text)) + "]";
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
