/*
 * Passes the rendered image through matPP as a full-screen effect when Unity calls OnRenderImage.
 */
using UnityEngine;

public class PostProcessingTest : MonoBehaviour
{

    public Material matPP;

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, matPP);
    }
}
