/*
 * Runs the splash screen. It can swap in a dark logo sprite and a near-black background, sizes the
 * logo from the screen, resizes it when the orientation changes, and loads scene index 1 after 3
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoZoom : MonoBehaviour
{
    public bool isDark = true;
    private GameObject logo;
    public Sprite darkSp;
    /// <summary>
    /// Screen.width is read when the component is created; in landscape, Start replaces it with
    /// Screen.height.
    /// </summary>
    private int width = Screen.width;
    private ScreenOrientation orientation;
    // Start is called before the first frame update
    void Start()
    {
        orientation = Screen.orientation;
        logo = GameObject.Find("PottingLogo");
        if (isDark)
        {
            var bg = GameObject.Find("PottingBg").GetComponent<Image>();
            logo.GetComponent<Image>().sprite = darkSp;
            bg.color = new Color((float)18 / 255, (float)18 / 255, (float)18 / 255, 1);
        }

        // Landscape is the same value as LandscapeLeft, so this covers both landscape sides.
        if (orientation == ScreenOrientation.Landscape || orientation == ScreenOrientation.LandscapeRight)
        {
            width = Screen.height;
        }

        Zoom();
        Invoke("NextScene", 3);
    }

    private void Zoom()
    {
        // In portrait the logo is a third of width wide, with its height from the 1.4238 ratio;
        // otherwise it is a fifth of width tall. Width 1080 in portrait gives 360 by about 252.8.
        if (orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown)
        {
            // Integer division truncates, so a width of 1000 gives 333.
            var nLogoWidth = width / 3;
            var dwh = 1.4238f;
            var fLogoHeight = nLogoWidth / dwh; 
            logo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(nLogoWidth, fLogoHeight);
        }
        else
        {
            var nLogoHeight = width / 5;
            var dwh = 1.4238f;
            var fLogoWidth = nLogoHeight * dwh; 
            logo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(fLogoWidth, nLogoHeight);
        }
    }

    private void NextScene()
    {
        SceneManager.LoadScene(1);
    }

    // Update is called once per frame
    void Update()
    {
        // Only the orientation is re-read here; Zoom reuses the width chosen in Start.
        if (orientation != Screen.orientation)
        {
            orientation = Screen.orientation;
            Zoom();
        }
    }
}
