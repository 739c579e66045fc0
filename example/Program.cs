/*
 * The example host: plays the engine's part for the game's scripts on the Unity stand-in. Loads
 * the Splash scene, lets it load Game, then reads one command a line from standard input and
 * hands it to the game's own handlers. SURVIVAL_PREFS names the saved-preferences file and
 * SURVIVAL_DATA the Application.dataPath that the designer tools write under.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text: Main fixes culture, preference file and data path, Start brings the
/// scenes up to Game, and each input line goes to Run, which finds the named active object, acts on
/// its UI component and advances one frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float.Parse in wait and slide and the number formats in show use
        // a dot, so "wait 1.5" means one and a half seconds whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.UseFile(Environment.GetEnvironmentVariable("SURVIVAL_PREFS") ?? "survival.prefs");
        Application.dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("SURVIVAL_DATA") ?? "Assets");
        // The Output folder exists before any command runs; creating it again when it is already
        // there does nothing.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Output"));
        Start();
        string line;
        // ReadLine returns null at end of input, which ends the loop and the program.
        while ((line = Console.ReadLine()) != null)
        {
            // As Unity's console: a handler's exception is printed and the game goes on.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // The menu command calls handlers through MethodInfo.Invoke, which wraps their
                // exceptions in TargetInvocationException, so the inner exception is printed to
                // show the handler's own error.
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }

    /// <summary>
    /// Registers the scenes and loads Splash, which loads Game after its wait.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        // Frames run until Game is the active scene, stopping early once Time.time reaches 60 even
        // if Game never became active.
        while (SceneManager.GetActiveScene().name != "Game" && Time.time < 60)
        {
            Engine.RunFrame();
        }
        // One more frame runs after the switch, so Game's scripts have had a frame before the
        // first command is read.
        Engine.RunFrame();
    }

    /// <summary>
    /// Runs one command; every command but wait and show is followed by one frame.
    /// </summary>
    public static void Run(string line)
    {
        // Text after '#' is dropped, the rest trimmed and split on spaces into at most three
        // words, so the last keeps its inner spaces: "type NameInput Old Camp # note" gives type,
        // NameInput and "Old Camp". A blank or comment-only line gives no words.
        string[] words = line.Split('#')[0].Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // The second word is looked up as an object name for every command; only active objects
        // are found, so hidden panels and their children count as missing.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        string last = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            // wait and show need no target and skip the trailing frame; wait runs the engine for
            // the given seconds, and without a number its parse throws, which Main prints.
            case "wait":
                Engine.Run(float.Parse(words[1]));
                return;
            case "show":
                show();
                return;
        }
        if (target == null)
        {
            // With two or more words the object was missing; with one the verb had nothing to act
            // on: "foo" prints unknown command, "click Nope" prints no active object Nope.
            Console.WriteLine(words.Length > 1 ? "no active object " + words[1] : "unknown command: " + line);
            return;
        }
        switch (words[0])
        {
            case "click":
                Button button = target.GetComponent<Button>();
                // Clicking a button that is not interactable does nothing, but the frame still
                // runs.
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            case "type":
                target.GetComponent<InputField>().text = last;
                break;
            case "toggle":
                // Only the exact word "on" turns the toggle on; "off", any other word or none
                // turns it off.
                target.GetComponent<Toggle>().isOn = last == "on";
                break;
            case "slide":
                target.GetComponent<Slider>().value = float.Parse(last);
                break;
            case "drag":
                drag(target.GetComponent<Item>(), GameObject.Find(last));
                break;
            case "menu":
                // Each MonoBehaviour on the target and its children runs at most one method,
                // public or not, whose ContextMenu item equals the rest of the line, so several
                // components can answer one item.
                foreach (MonoBehaviour mb in target.GetComponentsInChildren<MonoBehaviour>())
                {
                    MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.GetCustomAttribute<ContextMenu>()?.menuItem == last);
                    m?.Invoke(mb, null);
                }
                break;
            default:
                // Unknown verbs return before the frame, so the game does not advance.
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Engine.RunFrame();
    }

    // As the event system does: a drag starts on a shown item image and drops on a slot whose image takes rays.
    static void drag(Item from, GameObject to)
    {
        Item target = to == null ? null : to.GetComponent<Item>();
        // The source must be a slot whose item image is shown and takes rays, and the destination
        // must carry an Item.
        if (from == null || target == null || !from.showImg.enabled || !from.showImg.raycastTarget)
        {
            Console.WriteLine("nothing to drag");
            return;
        }
        ItemDrag itemDrag = from.showImg.GetComponent<ItemDrag>();
        PointerEventData data = new PointerEventData { pointerDrag = itemDrag.gameObject, position = new Vector2(10, 10) };
        // Calls go in the event system's order; the drop reaches the slot only if its grid image
        // takes rays, but OnEndDrag runs either way.
        itemDrag.OnBeginDrag(data);
        itemDrag.OnDrag(data);
        if (target.gridImg.raycastTarget)
        {
            target.OnDrop(data);
        }
        itemDrag.OnEndDrag(data);
    }

    static void show()
    {
        // The player line appears only once CareerController has an instance holding a People.
        People people = CareerController.Instance == null ? null : CareerController.Instance.people;
        if (people != null)
        {
            Console.WriteLine("player at " + people.transform.position + ", HP " + people.HP.ToString("0.0") + ", time scale " + Time.timeScale);
        }
        Transform canvas = GameObject.Find("Canvas").transform;
        // Only active direct children of Canvas are listed, each under a bracketed panel header.
        for (int i = 0; i < canvas.childCount; i++)
        {
            GameObject panel = canvas.GetChild(i).gameObject;
            if (panel.activeSelf)
            {
                Console.WriteLine("[" + panel.name + "]");
                showChildren(panel.transform);
            }
        }
    }

    static void showChildren(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            if (go.activeSelf)
            {
                showObject(go);
            }
        }
    }

    /// <summary>
    /// Item and Button are checked first and print without visiting children; otherwise at most one
    /// line is printed by the precedence toggle, slider, input, non-empty text, image, and then the
    /// children are walked.
    /// </summary>
    static void showObject(GameObject go)
    {
        Item item = go.GetComponent<Item>();
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        Slider slider = go.GetComponent<Slider>();
        InputField input = go.GetComponent<InputField>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        if (item != null)
        {
            // A slot whose grid image takes no rays is left out entirely.
            if (!item.gridImg.raycastTarget)
            {
                return;
            }
            // A bag slot holding ten pistol ammo with its count shown prints "slot Bag:
            // pistol_ammo x10"; durability is appended only while the durability image is enabled.
            string content = item.resourceObj == null ? "empty"
                : item.resourceObj.GetComponent<BaseObject>().ID + (item.countTxt.enabled ? " x" + item.countTxt.text : string.Empty)
                + (item.completeImg.enabled ? " durability " + item.completeImg.fillAmount.ToString("0.00") : string.Empty);
            Console.WriteLine("  slot " + go.name + ": " + content);
            return;
        }
        if (button != null)
        {
            // Non-empty texts under the button are joined with " | "; a button without text prints
            // only its name.
            string label = string.Join(" | ", go.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != string.Empty));
            Console.WriteLine("  button " + go.name + (label == string.Empty ? string.Empty : " \"" + label + "\"") + (button.interactable ? "" : " (disabled)"));
            return;
        }
        if (toggle != null)
        {
            Console.WriteLine("  toggle " + go.name + ": " + (toggle.isOn ? "on" : "off"));
        }
        else if (slider != null)
        {
            Console.WriteLine("  slider " + go.name + ": " + slider.value);
        }
        else if (input != null)
        {
            Console.WriteLine("  input " + go.name + ": " + input.text);
        }
        else if (text != null && text.text != string.Empty)
        {
            // Line breaks become " / " so each object stays on one output line.
            Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " / "));
        }
        else if (image != null)
        {
            // The fill amount has two decimals, and " dim" marks an image whose colour alpha is
            // below 1.
            Console.WriteLine("  " + go.name + ": fill " + image.fillAmount.ToString("0.00") + (image.color.a < 1 ? " dim" : string.Empty));
        }
        showChildren(go.transform);
    }
}
