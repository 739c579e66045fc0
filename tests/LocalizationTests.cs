/*
 * Checks that the system language, read from the LANG environment variable, picks the text, font
 * and language object used across a built canvas. Each test sets LANG before loading the scene,
 * and Dispose puts the saved value back after the test, so later tests see the original setting.
 */
using System;
using DRADELIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : IDisposable
{
    Text label, missing, hidden;
    LocalizedObject languageObject;
    string systemLang = Environment.GetEnvironmentVariable("LANG");

    void load(string lang)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        World.Load(() =>
        {
            LocalizationManager manager = new GameObject("Localization").AddComponent<LocalizationManager>();
            manager.enFont = new Font { name = "en" };
            manager.cnFont = new Font { name = "cn" };
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<LocalizedFont>();
            label = add(canvas, "start");
            missing = add(canvas, "no_such_key");
            hidden = add(canvas, null);
            hidden.gameObject.SetActive(false);
            languageObject = canvas.AddComponent<LocalizedObject>();
            languageObject.enObject = new GameObject("EN");
            languageObject.cnObject = new GameObject("CN");
            languageObject.enObject.SetActive(false);
            languageObject.cnObject.SetActive(false);
        });
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", systemLang);
    }

    /// <summary>
    /// Adds a child Text whose text starts as "as built". A null key makes a plain text named
    /// Plain, with no localized component.
    /// </summary>
    static Text add(GameObject canvas, string key)
    {
        GameObject go = new GameObject(key ?? "Plain");
        go.transform.SetParent(canvas.transform);
        Text text = go.AddComponent<Text>();
        text.text = "as built";
        if (key != null)
        {
            go.AddComponent<LocalizedText>().key = key;
        }
        return text;
    }

    [Fact]
    public void ChineseSystemsGetChineseLabelsFontsAndObjects()
    {
        // Fonts are swapped even on the inactive text that has no key, and only the Chinese object
        // is turned on.
        load("zh_CN.UTF-8");
        Assert.True(LocalizationManager.instance.IsChinese());
        Assert.Equal("开始", label.text);
        Assert.Equal("cn", label.font.name);
        Assert.Equal("cn", hidden.font.name);
        Assert.True(languageObject.cnObject.activeSelf);
        Assert.False(languageObject.enObject.activeSelf);
    }

    [Fact]
    public void OtherSystemsGetEnglishAndAMissingKeyComesBack()
    {
        load("en_US.UTF-8");
        Assert.False(LocalizationManager.instance.IsChinese());
        Assert.Equal("Start", label.text);
        Assert.Equal("en", label.font.name);
        // A key with no entry shows the key itself, and a text with no key keeps what it was built
        // with.
        Assert.Equal("no_such_key", missing.text);
        Assert.Equal("as built", hidden.text);
        Assert.True(languageObject.enObject.activeSelf);
        Assert.False(languageObject.cnObject.activeSelf);
    }
}
