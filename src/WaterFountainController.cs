/*
 * Turns a fountain on, and freezes or thaws its jet. Spray turns on the water collider and
 * particles once. Freeze makes the jet solid by clearing the collider's trigger flag, pausing the
 * particles and giving them an icy colour, and Unfreeze undoes this. The original
 * colour-over-lifetime gradient is saved while freezing so that thawing can restore it.
 */
using UnityEngine;

public class WaterFountainController : MonoBehaviour
{
    public GameObject waterColliderObject;
    public ParticleSystem waterParticles;
    ParticleSystem.MinMaxGradient waterParticleColor;
    public Material waterMat;
    public Material iceMat;

    public void Spray()
    {
        // Spraying does nothing while the jet is already on or iced.
        if(waterColliderObject.GetComponent<SpellObjectController>().isIced || waterColliderObject.activeSelf)
        {
            return;
        }

        waterColliderObject.SetActive(true);
        waterParticles.Play();
        GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
    }

    public void Freeze()
    {
        // A non-trigger collider means the jet is already frozen. This check stops freezing from
        // running twice and saving the ice gradient over the original colour.
        if(!waterColliderObject.GetComponent<Collider>().isTrigger)
        {
            return;
        }

        waterColliderObject.GetComponent<Collider>().isTrigger = false;
        waterParticles.Pause();

        Gradient ourGradient = new Gradient();
        // Five colour keys alternate white and pale cyan at quarter steps, with a constant alpha
        // of 189/255, about 0.74.
        GradientColorKey[] colorKey = new GradientColorKey[5];
        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        colorKey[0].color = Color.white;
        colorKey[0].time = 0.0f;
        colorKey[1].color = new Color32(158, 251, 255, 255);
        colorKey[1].time = 0.25f;
        colorKey[2].color = Color.white;
        colorKey[2].time = 0.5f;
        colorKey[3].color = new Color32(158, 251, 255, 255);
        colorKey[3].time = 0.75f;
        colorKey[4].color = Color.white;
        colorKey[4].time = 1.0f;
        alphaKey[0].alpha = 189 / 255f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 189 / 255f;
        alphaKey[1].time = 1.0f;

        ourGradient.SetKeys(colorKey, alphaKey);

        ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterParticles.colorOverLifetime;
        waterParticleColor = waterParticles.colorOverLifetime.color;
        colorOverLifetime.color = ourGradient;
        GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
    }

    public void Unfreeze()
    {
        // Thawing is gated on isIced from the jet's SpellObjectController, not on the trigger flag
        // that Freeze checks.
        if (waterColliderObject.GetComponent<SpellObjectController>().isIced)
        {
            waterColliderObject.GetComponent<Collider>().isTrigger = true;
            waterParticles.Play();
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterParticles.colorOverLifetime;
            colorOverLifetime.color = waterParticleColor;
        }
    }
}
