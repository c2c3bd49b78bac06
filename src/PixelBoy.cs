using UnityEngine;

public class PixelBoy : MonoBehaviour
{
    // CHANGE THIS VALUE TO WHAT YOU WANT
    public int h = 64; // SETS THE HEIGHT OF THE DOWNSCALED SCREEN. X IS CALCULATED LATER.
    public static int pixelCount = 0;
    int w;
    int p;

    void Update()
    {
        if (p != pixelCount)
        {
            if (h >= 300 && h <= 600)
            {
                if (p > pixelCount) { h-=10; }
                else                { h+=10; }
            }
            else if (h<300)
            {
                h=300;
            }
            else if(h>600)
            {
                h=600;
            }
            p = pixelCount;
        }

        float a = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
        w = Mathf.RoundToInt(h * a);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        source.filterMode = FilterMode.Point; // THIS HELPS KEEP THE PIXELS SHARP

        RenderTexture downscaled = RenderTexture.GetTemporary(w, h, -1); // DOWNSCALE TEXTURE
        downscaled.filterMode = FilterMode.Point; // KEEP PIXELS SHARP

        Graphics.Blit(source, downscaled); // FIRST RENDERPASS: DOWNSCALE
        Graphics.Blit(downscaled, destination); // SECOND RENDERPASS: SEND DOWNSCALED IMAGE TO GPU

        RenderTexture.ReleaseTemporary(downscaled); // RESET RENDERING SETTINGS
    }
}
