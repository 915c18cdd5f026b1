using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The example host: loads the game's scene (or, with --debug, the debug scene) and reads the
/// player's clicks as commands from standard input. After each command it prints what changed on
/// screen; links opened and errors logged go to standard error.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = args.FirstOrDefault(a => a != "--debug")
            ?? Path.Combine(Path.GetTempPath(), "cases-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Console.WriteLine("data: " + dataPath);
        var host = new Host();
        Console.Write(host.Start(args.Contains("--debug"), dataPath));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
        Application.Quit();
        return 0;
    }
}

/// <summary>Runs the commands and reports the changes they make to the screen.</summary>
public class Host
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    Dictionary<string, string> texts = new Dictionary<string, string>();
    Dictionary<string, string> layout = new Dictionary<string, string>();
    Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
    List<string> labels = new List<string>();

    /// <summary>Loads a scene and runs its first frame.</summary>
    public string Start(bool debug, string dataPath)
    {
        if (debug) GameScene.LoadDebug(dataPath);
        else GameScene.Load(dataPath);
        Snapshot();
        UnityEngine.Scene.RunFrames(0f);
        return Changes();
    }

    /// <summary>
    /// Type.Method [args] presses a button; click Type.field N clicks item N of a list; type
    /// Type.field text types into a field; press Text presses a GUI button; wait S runs S seconds.
    /// </summary>
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    UnityEngine.Scene.RunFrames(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return Changes();
                case "click":
                    // N counts the slots still there, as the player sees them.
                    var item = ((IEnumerable)Field(words[1], out _)).Cast<UnityEngine.Object>().Where(o => o != null).ElementAt(int.Parse(words[2]));
                    var target = item is Component c ? c.gameObject : (GameObject)item;
                    ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                    break;
                case "type":
                    string text = string.Join(" ", words.Skip(2));
                    var field = Field(words[1], out var owner);
                    if (field is InputField input) input.text = text;
                    else owner.GetType().GetField(words[1].Split('.')[1], Members).SetValue(owner, text);
                    break;
                case "press":
                    GUILayout.Press(string.Join(" ", words.Skip(1)));
                    break;
                default:
                    // A handler of one of the scene's buttons is pressed through that button, which
                    // takes no click while it is disabled or hidden.
                    var button = GameScene.Button(words[0]);
                    if (button != null)
                    {
                        string state = !button.activeInHierarchy ? "hidden" : !button.GetComponent<Button>().interactable ? "disabled" : null;
                        ExecuteEvents.Execute(button, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                        if (state != null) return "  " + Path(button) + " is " + state + "\n" + Changes();
                        break;
                    }
                    var component = Find(words[0].Split('.')[0]);
                    var method = component.GetType().GetMethod(words[0].Split('.')[1], BindingFlags.Instance | BindingFlags.Public);
                    var parameters = method.GetParameters();
                    method.Invoke(component, parameters.Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    break;
            }
        }
        catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
        catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException || e is InvalidCastException)
        {
            return "  ? " + line + ": " + e.Message + "\n";
        }
        UnityEngine.Scene.RunFrames(0f);
        return Changes();
    }

    static Component Find(string typeName)
    {
        var type = typeof(UiManager).Assembly.GetType(typeName);
        return (Component)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
    }

    static object Field(string path, out Component owner)
    {
        owner = Find(path.Split('.')[0]);
        return owner.GetType().GetField(path.Split('.')[1], Members).GetValue(owner);
    }

    void Snapshot()
    {
        texts = new Dictionary<string, string>();
        layout = new Dictionary<string, string>();
        shown = new Dictionary<GameObject, bool>();
        foreach (var go in UnityEngine.Scene.Objects.Where(o => o.InScene))
        {
            shown[go] = go.activeSelf;
            string path = Path(go);
            layout[path + " at"] = ((Vector2)go.transform.localPosition).ToString();
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
            if (text != null) texts[path] = text;
            var grid = go.GetComponent<GridLayoutGroup>();
            if (grid != null) layout[path + " cell size"] = grid.cellSize.ToString();
            var image = go.GetComponent<Image>();
            if (image != null) layout[path + " image:"] = image.sprite?.name;
        }
        labels = GUILayout.Labels.ToList();
    }

    /// <summary>What changed since the last snapshot, a line each: panels, texts and input fields,
    /// where an object or a grid's cells moved, the picture an image shows, and GUI labels.</summary>
    string Changes()
    {
        var oldTexts = texts;
        var oldLayout = layout;
        var oldShown = shown;
        var oldLabels = labels;
        Snapshot();
        var output = new List<string>();
        foreach (var pair in shown)
            if (oldShown.TryGetValue(pair.Key, out bool was) && was != pair.Value
                && (pair.Key.transform.parent == null || pair.Key.transform.parent.gameObject.activeInHierarchy))
                output.Add((pair.Value ? "  shown " : "  hidden ") + Path(pair.Key));
        foreach (var pair in texts)
            if (pair.Value != "" && (!oldTexts.TryGetValue(pair.Key, out var was) || was != pair.Value))
                output.Add("  " + pair.Key + ": " + pair.Value.Replace("\n", " / "));
        foreach (var pair in layout)
            if (oldLayout.TryGetValue(pair.Key, out var was) && was != pair.Value)
                output.Add("  " + pair.Key + " " + pair.Value);
        var remaining = oldLabels.ToList();
        foreach (var label in labels)
            if (!remaining.Remove(label)) output.Add("  label: " + label);
        return string.Concat(output.Select(l => l + "\n"));
    }

    /// <summary>The object's path; among siblings of one name, #N tells them apart.</summary>
    static string Path(GameObject go)
    {
        var parent = go.transform.parent;
        var siblings = parent == null
            ? UnityEngine.Scene.Objects.Where(o => o.InScene && o.transform.parent == null).ToList()
            : parent.Cast<Transform>().Select(t => t.gameObject).ToList();
        var same = siblings.Where(s => s.name == go.name).ToList();
        string name = same.Count > 1 ? go.name + "#" + same.IndexOf(go) : go.name;
        return parent == null ? name : Path(parent.gameObject) + "/" + name;
    }
}
