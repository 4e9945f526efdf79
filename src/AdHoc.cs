/*
 * Shows one ad-hoc image loaded from a URL. Setup shows the loading image and asks
 * URLTextureLoader for the texture at adhocUrl, and SetTexture hides the loading image and puts
 * the texture on the renderer. Taps play a click sound and open adhocTarget, but only when a
 * target is set.
 */
using API;
using API.User;
using Data;
using Game;
using Newtonsoft.Json.Linq;
using UnityEngine;


public class Adhoc : UIComponent
{
    public Data.AdHocData  data;

    public Renderer            texRenderer;
    public GameObject          loadingImage;
    public Button selfButton;

    public void Setup(Data.AdHocData adData)
    {
        data = adData;

        loadingImage.gameObject.SetActive(true);
        URLTextureLoader.LoadTexture(data.adhocUrl, SetTexture);
        if (!string.IsNullOrEmpty(data.adhocTarget))
        {
            // Handlers are added with +=, so each call to Setup adds another pair to OnTap.
            selfButton.OnTap += () => {AudioController.PlaySFX(SFX_ID.UI_Click);};
            selfButton.OnTap += () => {GameBase.OpenURL(data.adhocTarget);};
        }

    }

    public void SetTexture(Texture2D tex)
    {
        loadingImage.gameObject.SetActive(false);
        texRenderer.material.mainTexture = tex;
    }
}
