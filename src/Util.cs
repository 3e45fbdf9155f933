using System.Globalization;
using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// Small helpers: colours with a new alpha, the about text and the device language.
/// </summary>
public static class Util
{
    /// <summary>
    /// Codes of the languages the game ships, as SettingsDialog steps through them.
    /// </summary>
    private static readonly string[] supportedLanguages = { "en", "de", "pt", "fr", "es", "it", "sk", "ru", "cs" };

    /// <summary>
    /// The text's colour with the given alpha; the text itself is not changed.
    /// </summary>
    public static Color SetAlphaColor(this TextMeshPro text, float alpha)
    {
        return text.color.SetAlphaColor(alpha);
    }

    /// <summary>
    /// The sprite's colour with the given alpha; the sprite itself is not changed.
    /// </summary>
    public static Color SetAlphaColor(this tk2dBaseSprite sprite, float alpha)
    {
        return sprite.color.SetAlphaColor(alpha);
    }

    public static Color SetAlphaColor(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    /// <summary>
    /// Body of the About dialog: the localized credits and the app version.
    /// </summary>
    public static string GetCreditsText()
    {
        return LanguageManager.Instance.GetTextValue("Text.About") + "\n\n" + "v" + Common.BundleVersion;
    }

    /// <summary>
    /// The device's UI language as one of the game's language codes, English when the game does
    /// not have it (e.g. de-AT gives "de", zh-TW gives "zh-CN", ja-JP gives "en").
    /// </summary>
    public static string GetSystemLanguage()
    {
        string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        if (code == "zh")
        {
            return "zh-CN";
        }
        for (int i = 0; i < supportedLanguages.Length; i++)
        {
            if (supportedLanguages[i] == code)
            {
                return code;
            }
        }
        return "en";
    }
}
