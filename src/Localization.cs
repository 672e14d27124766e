using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown text by key, from Resources/Localization: a header "KEY,language..." and then one line
/// per key with its text in each language. The last column may hold commas.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string[]> mDictionary;
    private static string[] mLanguages;
    private static int mLanguageIndex;

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    /// <summary>
    /// Setting a known language re-localizes every UILocalize label.
    /// </summary>
    public static string language
    {
        get
        {
            Load();
            return mLanguages[mLanguageIndex];
        }
        set
        {
            Load();
            int index = Array.IndexOf(mLanguages, value);
            if (index < 0 || index == mLanguageIndex)
            {
                return;
            }
            mLanguageIndex = index;
            if (UILocalize.onReLoad != null)
            {
                UILocalize.onReLoad();
            }
        }
    }

    public static string Get(string key)
    {
        return Get(key, false);
    }

    /// <summary>
    /// A missing key gives the key itself.
    /// </summary>
    public static string Get(string key, bool warnIfMissing)
    {
        Load();
        string[] texts;
        if (mDictionary.TryGetValue(key, out texts))
        {
            return texts[mLanguageIndex];
        }
        if (warnIfMissing)
        {
            Debug.Log("Localization key not found: " + key);
        }
        return key;
    }

    private static void Load()
    {
        if (mDictionary != null)
        {
            return;
        }
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        mLanguages = new string[header.Length - 1];
        Array.Copy(header, 1, mLanguages, 0, mLanguages.Length);
        mDictionary = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(new char[] { ',' }, header.Length);
            string[] texts = new string[mLanguages.Length];
            Array.Copy(cells, 1, texts, 0, texts.Length);
            mDictionary[cells[0]] = texts;
        }
    }
}
