/*
 * Pulses a UI Text's alpha without end. After startDelay seconds it eases alpha to 0 over
 * fadeTime, then back to 1, and each tween's completion callback starts the other. iTween drives
 * both tweens through UpdateFadeAmount, which writes only the alpha channel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour
{
    public Text text;

    public float fadeTime;
    public float startDelay;

    void Start()
    {
        Invoke("FadeFromBlack", startDelay);
    }

    public void FadeFromBlack()
    {
        Hashtable fadeUp = new Hashtable();
        // Starting from the current alpha keeps the pulse continuous, even if the text began
        // partly transparent.
        fadeUp.Add("from", text.color.a);
        fadeUp.Add("to", 0.0f);
        fadeUp.Add("time", fadeTime);
        fadeUp.Add("easetype", iTween.EaseType.easeInOutQuad);
        fadeUp.Add("onupdate", "UpdateFadeAmount");
        fadeUp.Add("oncomplete", "FadeToBlack");
        iTween.ValueTo(this.gameObject, fadeUp);
    }

    public void FadeToBlack()
    {
        Hashtable fadeUp = new Hashtable();
        fadeUp.Add("from", text.color.a);
        fadeUp.Add("to", 1.0f);
        fadeUp.Add("time", fadeTime);
        fadeUp.Add("easetype", iTween.EaseType.easeInOutQuad);
        fadeUp.Add("onupdate", "UpdateFadeAmount");
        fadeUp.Add("oncomplete", "FadeFromBlack");
        iTween.ValueTo(this.gameObject, fadeUp);
    }

    public void UpdateFadeAmount(float alpha)
    {
        Color tempColor = text.color;
        tempColor.a = alpha;
        text.color = tempColor;
    }

}
