/*
 * Makes a pipe-fed puddle whose pipe water freezes and thaws along with it. FreezeOver pauses the
 * pipe's particles and saves their colour in waterParticleColor before swapping in an icy
 * gradient. UnfreezePuddle restores the saved colour. Both hide the base methods with new, so only
 * calls made through a PipePuddleController reference reach them.
 */
using UnityEngine;

public class PipePuddleController : PuddleController {

    private ParticleSystem waterPipeParticleSystem;
    private ParticleSystem.MinMaxGradient waterParticleColor;

    new protected void Start()
    {
        base.Start();
        // The pipe is found by scene object name, so an object with this name must exist when
        // Start runs.
        waterPipeParticleSystem = GameObject.Find("Water Pipe Particles").GetComponent<ParticleSystem>();
    }

    new public void FreezeOver()
    {
        base.FreezeOver();

        waterPipeParticleSystem.Pause();

        Gradient frozenGradient = new Gradient();
        // Colours alternate white and light blue at quarter steps of particle lifetime, with
        // constant alpha.
        GradientColorKey[] frozenColorKeys = new GradientColorKey[5];
        GradientAlphaKey[] frozenAlphaKeys = new GradientAlphaKey[2];

        frozenColorKeys[0].color = Color.white;
        frozenColorKeys[0].time = 0;
        frozenColorKeys[1].color = new Color(158/255.0f, 251/255.0f, 1);
        frozenColorKeys[1].time = 0.25f;
        frozenColorKeys[2].color = Color.white;
        frozenColorKeys[2].time = 0.50f;
        frozenColorKeys[3].color = new Color(158/255.0f, 251/255.0f, 1);
        frozenColorKeys[3].time = 0.75f;
        frozenColorKeys[4].color = Color.white;
        frozenColorKeys[4].time = 1;

        frozenAlphaKeys[0].alpha = 0.7411765f;
        frozenAlphaKeys[0].time = 0;
        frozenAlphaKeys[1].alpha = 0.7411765f;
        frozenAlphaKeys[1].time = 1;

        frozenGradient.SetKeys(frozenColorKeys, frozenAlphaKeys);

        ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterPipeParticleSystem.colorOverLifetime;
        // The old colour is saved before it is overwritten. The module is a view onto the system,
        // so setting color on the local copy changes the particles.
        waterParticleColor = waterPipeParticleSystem.colorOverLifetime.color;
        colorOverLifetime.color = frozenGradient;
    }

    new public void UnfreezePuddle()
    {
        base.UnfreezePuddle();

        // The colour is restored only while the puddle is still iced, the same test the base uses.
        if (waterPuddle.GetComponent<SpellObjectController>().isIced)
        {
            waterPipeParticleSystem.Play();
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = waterPipeParticleSystem.colorOverLifetime;
            colorOverLifetime.color = waterParticleColor;
        }
    }
}
