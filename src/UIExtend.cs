/*
 * Extension helpers that switch UI graphics to a gray shader material and parse HTML colour
 * strings.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIExtend
{
    public static void setGray(this Image image, bool isGray)
    {
        // Returning early when already gray avoids building a new Material on every call; passing
        // false sets null, so the graphic falls back to its default UI material.
        if (isGray && image.material.shader.name == "Sprites/Gray")
            return;

        image.material = isGray ? new Material(Shader.Find("Sprites/Gray")) : null;
    }

    public static void setGray(this Text text, bool isGray)
    {
        if (isGray && text.material.shader.name == "Sprites/Gray")
            return;

        text.material = isGray ? new Material(Shader.Find("Sprites/Gray")) : null;
    }
    public static Color ParseHtmlColor(this string colorStr)
    {
        Color c;
        ColorUtility.TryParseHtmlString(colorStr, out c);
        return c;
    }
}
