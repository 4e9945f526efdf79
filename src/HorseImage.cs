/*
 * Shows a horse texture on a renderer.
 */
using UnityEngine;

public class HorseImage : UIComponent
{
    public Renderer renderer;
    public void Setup(Texture2D tex)
    {
        // Reading Renderer.material gives this renderer its own material instance, so other
        // renderers that share the material keep their texture.
        renderer.material.mainTexture = tex;
    }
}
