/*
 * Extends the waterfall puddle so that freezing or thawing it also pauses or resumes a pipe's
 * particle stream, found by the name Water Pipe Particles. Freezing pauses the pipe particles and
 * recolours them with the icy gradient, saving the old colour first. Thawing puts that colour back
 * and plays the particles again, provided the puddle's SpellObjectController still reports it
 * iced.
 */
using UnityEngine;

public class WaterfallPipePuddleController : WaterfallPuddleController
{

    private ParticleSystem waterPipeParticleSystem;
    ParticleSystem.MinMaxGradient waterParticleColor;
    // Use this for initialization
    private void Start()
    {
        base.Start();
        // Looked up by name once at Start, so the scene needs an active object with that name
        // carrying a ParticleSystem.
        waterPipeParticleSystem = GameObject.Find("Water Pipe Particles").GetComponent<ParticleSystem>();
    }

    public void FreezeOver()
    {
        base.FreezeOver();

        waterPipeParticleSystem.Pause();
        Gradient ourGradient = new Gradient();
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

        ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterPipeParticleSystem.colorOverLifetime;
        // The old gradient is read before it is replaced, so UnfreezePuddle can put it back.
        waterParticleColor = waterPipeParticleSystem.colorOverLifetime.color;
        colorOverLifetime.color = ourGradient;

    }

    public void UnfreezePuddle()
    {
        base.UnfreezePuddle();
        if (waterPuddle.GetComponent<SpellObjectController>().isIced)
        {
            waterPipeParticleSystem.Play();
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterPipeParticleSystem.colorOverLifetime;
            colorOverLifetime.color = waterParticleColor;
        }

    }

}
