using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the example's Game scene through the same commands a player gives it, in English.
/// </summary>
public class Game : IDisposable
{
    static string systemLang = Environment.GetEnvironmentVariable("LANG");
    public static string PrefsFile = Path.Combine(Path.GetTempPath(), "survival-tests.prefs");

    public Game()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        File.Delete(PrefsFile);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", systemLang);
    }

    /// <summary>
    /// Starts the program as from its start, with the preferences the file holds.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(PrefsFile);
        UnityEngine.Random.InitState(3);
        Program.Start();
    }

    public static void NewLife(int character = 0)
    {
        File.Delete(PrefsFile);
        Start();
        Play(character == 0 ? "toggle Character1 on" : "toggle Character2 on", "type NameInput Ann", "click StartButton");
    }

    public static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// What the Android host stand-in printed while the action ran.
    /// </summary>
    public static string Host(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// Puts count of the item into the backpack, as found loot is put.
    /// </summary>
    public static void Put(string id, float count)
    {
        GameObject obj = BaseObjectManager.Instance.GetResourceByName(id);
        UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(obj.GetComponent<SpriteRenderer>().sprite, count, obj, 1);
    }

    public static People People
    {
        get { return CareerController.Instance.people; }
    }

    /// <summary>
    /// A component of the named object, shown or not.
    /// </summary>
    public static T Get<T>(string name)
    {
        return System.Array.Find(Resources.FindObjectsOfTypeAll<GameObject>(), o => o != null && o.name == name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    /// <summary>
    /// "id count" of a slot, or "" when it holds nothing.
    /// </summary>
    public static string Slot(string name)
    {
        Item item = Get<Item>(name);
        return item.resourceObj == null ? string.Empty : item.resourceObj.GetComponent<BaseObject>().ID + " " + item.countTxt.text;
    }

    public static string Log(Map map)
    {
        return string.Join("\n", map.triggerEventLogs.ConvertAll(l => l.triggerEvent));
    }

    public static Map Map(string name)
    {
        return Get<Map>(name);
    }
}
