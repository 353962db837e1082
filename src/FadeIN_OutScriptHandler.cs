using UnityEngine;
using UnityEngine.UI;

public class FadeIN_OutScriptHandler : MonoBehaviour {

    // This function starts the fade out mechanics by calling the iTween value which is 1f->0f with time of 3 seconds....
    public void FadeOut()
    {
        // Alpha goes from 1 to 0, so the image becomes clear; halfway, at 1.5 s, alpha is 0.5.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 3f, "easetype", "linear", "onupdate", "setAlpha"));
    }

    // This function starts the fade in mechanics by calling the iTween value which is 0f->1f with time of 3 seconds....
    public void FadeIn()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 3f, "easetype", "linear", "onupdate", "setAlpha"));
    }

    // This function keeps the existing color and applies the new alpha, which gets passed from the iTween value and updated in the image...
    public void setAlpha(float newAlpha)
    {
        // Setting the image color to manipulate the visibility aka alpha of the image as stated in the description above...
        GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, newAlpha);
    }

}
