using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: each stands for what a person does on the screen, and each runs
/// at least one frame.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Blank lines and lines starting with # are skipped; the first word picks the command and the
    /// rest is its argument.
    /// </summary>
    public static void Run(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        var parts = line.Split(' ', 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        // These four kinds are printed and the script goes on; any other exception propagates.
        try
        {
            Do(parts[0], rest);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            Host.Output("cannot " + line + ": " + e.Message);
        }
    }

    static void Do(string command, string rest)
    {
        // Cases that return run their own frames; press, drag and load break instead and get one
        // more frame at the end.
        switch (command)
        {
            case "click": Click(rest); return;
            case "type":
                var typed = rest.Split(' ', 2);
                var field = Find(typed[0]).GetComponent<TMP_InputField>();
                Host.Frame(() => field.text = typed.Length > 1 ? typed[1] : "");
                return;
            case "set":
                var set = rest.Split(' ', 2);
                var target = Find(set[0]);
                Host.Frame(() =>
                {
                    if (target.GetComponent<Toggle>()) target.GetComponent<Toggle>().isOn = bool.Parse(set[1]);
                    else target.GetComponent<TMP_Dropdown>().value = int.Parse(set[1]);
                });
                return;
            case "tap":
                var at = Point(rest);
                // Began in one frame, Ended in the next at the same point, then cleared so no
                // touch carries into later commands.
                Host.Touches.Add(new Touch { phase = TouchPhase.Began, position = at });
                Host.Frame();
                Host.Touches[0] = new Touch { phase = TouchPhase.Ended, position = at };
                Host.Frame();
                Host.Touches.Clear();
                return;
            // The button is down for this frame and up in the closing frame, so OnMouseDown and
            // then OnMouseUp are sent.
            case "press":
                Host.Pointer = Point(rest);
                Host.MouseButton = true;
                Host.Frame();
                Host.MouseButton = false;
                break;
            case "drag":
                var ends = rest.Split(' ');
                Vector3 from = Point(ends[0]), to = Point(ends[1]);
                Host.Pointer = from;
                Host.MouseButton = true;
                Host.Frame();
                // Ten steps after the press: from 0,0 to 10,0 the pointer stops at 1,0, 2,0 and so
                // on to 10,0, and the closing frame releases it.
                for (int i = 1; i <= 10; i++)
                {
                    Host.Pointer = from + (to - from) * (i / 10f);
                    Host.Frame();
                }
                Host.MouseButton = false;
                break;
            case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "load": Host.LoadScene(rest); break;
            case "show": Show(); return;
            case "quit": Host.QuitRequested = true; return;
            default: Host.Output("unknown command: " + command); return;
        }
        Host.Frame();
    }

    /// <summary>
    /// A button, toggle or dropdown event: calls the public method on the first active component of
    /// that type, or on the GameObject named, as a button wired to GameObject.SetActive does.
    /// </summary>
    static void Click(string rest)
    {
        var parts = rest.Split(' ', 2);
        // With no dot, Substring throws ArgumentOutOfRangeException, which is an
        // ArgumentException, so Run prints it.
        int dot = parts[0].LastIndexOf('.');
        string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
        // Matched by simple name in the game's assembly; with no such type the name is a
        // GameObject path, as in panelStart.SetActive false.
        var type = typeof(UIController).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        object target = type == null ? Find(typeName)
            : UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c)) ?? throw new ArgumentException("no active " + typeName);
        var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
        var args = method.GetParameters().Select(p => Argument(p.ParameterType, parts[1])).ToArray();
        // Runs in the frame's input step; the method's own exception is logged and the script goes
        // on.
        Host.Frame(() =>
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Host.LogException(e.InnerException);
            }
        });
    }

    static object Argument(Type type, string text)
    {
        if (type == typeof(GameObject)) return Find(text);
        if (type == typeof(string)) return text;
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A GameObject by name or path of names: the first active match, else the first match.</summary>
    public static GameObject Find(string path)
    {
        // Splits once: the first name is matched against the scene's objects and the rest is
        // looked up under it.
        var names = path.Split('/', 2);
        var matches = Host.Objects().Where(g => g.name == names[0])
            .Select(g => names.Length > 1 ? g.transform.Find(names[1])?.gameObject : g).Where(g => g).ToList();
        var found = matches.FirstOrDefault(g => g.activeInHierarchy) ?? matches.FirstOrDefault();
        if (!found) throw new ArgumentException("no object " + path);
        return found;
    }

    static Vector3 Point(string text)
    {
        var xy = text.Split(',');
        // Only the first part is tested as a number; 3,abc throws FormatException rather than
        // finding an object.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            return new Vector3(x, float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
        return Find(text).transform.position;
    }

    /// <summary>
    /// Prints the cursor, then the loaded scene's active objects, indented by depth, with what each
    /// shows; a field, dropdown or toggle that can't be used is marked locked.
    /// </summary>
    static void Show()
    {
        Host.Output("cursor: " + (Host.Cursor ? Host.Cursor.name : "default"));
        foreach (var root in Host.Objects().Where(g => !g.transform.parent)) Show(root, 0);
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        var line = new string(' ', depth * 2) + go.name;
        if (go.GetComponent<TMP_Text>()) line += $" \"{go.GetComponent<TMP_Text>().text}\"";
        if (go.GetComponent<TMP_InputField>()) line += $" input \"{go.GetComponent<TMP_InputField>().text}\"";
        if (go.GetComponent<Slider>()) line += $" slider={go.GetComponent<Slider>().value:0.##}";
        if (go.GetComponent<Toggle>()) line += $" isOn={go.GetComponent<Toggle>().isOn}";
        var dropdown = go.GetComponent<TMP_Dropdown>();
        if (dropdown) line += $" dropdown={dropdown.value} [{string.Join(", ", dropdown.options.Select(o => o.text))}]";
        var selectable = go.GetComponent<Selectable>();
        if (selectable && (!selectable.interactable || !selectable.enabled)) line += " locked";
        var image = go.GetComponent<Image>();
        if (image) line += $" fill={image.fillAmount:0.##}" + (image.sprite ? " sprite=" + image.sprite.name : "");
        var scale = go.transform.localScale;
        if (scale.x != 1 || scale.y != 1 || scale.z != 1) line += " scale=" + scale;
        if (go.GetComponent<Collider2D>() != null || go.GetComponent<Collider>() != null) line += $" [{go.tag}] at {(Vector2)go.transform.position}";
        Host.Output(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }
}
