/*
 * A settings form. Its two toggles write the music and sound flags to GameDataMgr, and its
 * language button steps through Localization.knownLanguages. OnShow and OnReset both locate the
 * current language, so the button continues from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormSetting : Form
{
    public Toggle musicToggle;

    public Toggle soundToggle;

    /// <summary>
    /// Index of the active language in Localization.knownLanguages. If the active language is not
    /// in that list, the index keeps its previous value.
    /// </summary>
    private int curLanguageIndex;

    private void Awake()
    {
        this.musicToggle.onValueChanged.AddListener(this.OnClickMusicToggle);
        this.soundToggle.onValueChanged.AddListener(this.OnClickSoundToggle);
    }

    protected override void OnShow()
    {
        string strLanguage = Localization.language;
        // The loop scans the whole list, so if there are duplicate entries the last match wins.
        for (int i = 0; i < Localization.knownLanguages.Length; i++)
        {
            if (Localization.knownLanguages[i] == strLanguage)
            {
                this.curLanguageIndex = i;
            }
        }
    }

    protected override void OnReset()
    {
        string strLanguage = Localization.language;
        for (int i = 0; i < Localization.knownLanguages.Length; i++)
        {
            if (Localization.knownLanguages[i] == strLanguage)
            {
                this.curLanguageIndex = i;
            }
        }
    }

    private void OnClickMusicToggle(bool isOn)
    {
        Singleton<GameDataMgr>.Ins.IsGameBGMOpen = isOn;
        // Music is switched on or off at once, while the sound toggle only stores its flag.
        UnitySingleton<GameSoundMgr>.Ins.setBgMusic(isOn);
    }

    private void OnClickSoundToggle(bool isOn)
    {
        Singleton<GameDataMgr>.Ins.IsGameSoundOpen = isOn;
    }


    private void OnClickLanguageDropdown(int index)
    {
        Localization.language = Localization.knownLanguages[index];
    }

    public void OnClickLanguage()
    {
        curLanguageIndex++;
        // The index wraps past the end: with three languages, index 2 becomes 3 and is reset to 0.
        if (curLanguageIndex > Localization.knownLanguages.Length - 1)
        {
            curLanguageIndex = 0;
        }

        Localization.language = Localization.knownLanguages[curLanguageIndex];

        Dirty();
    }
}
