/*
 * Tracks a flagon through filling and chilling. FillMead shows the mead, starts steam and makes
 * the flagon iceable. Chill swaps steam for cold particles and, if isOnBar is set, reports the
 * step to the tavern owner and pins the flagon in place.
 */
using UnityEngine;

public class FlagonController : MonoBehaviour
{
    GameObject player;
    public GameObject mead;
    public SpellObjectController spellObjectScript;
    public TavernBarController tavernBar;
    public GameObject coldParticles;
    public GameObject steamParticles;
    public bool isFilled;
    public bool isChilled;
    public bool isOnBar;

    void Awake()
    {
        // Found in Awake so it is ready before any other script's Start could call Chill.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        spellObjectScript = GetComponent<SpellObjectController>();
    }

    public void FillMead()
    {
        mead.SetActive(true);
        isFilled = true;
        // Chilling becomes available only after filling.
        spellObjectScript.isIceable = true;
        steamParticles.GetComponent<ParticleSystem>().Play();
    }

    public void Chill()
    {
        isChilled = true;
        steamParticles.GetComponent<ParticleSystem>().Stop();
        coldParticles.SetActive(true);
        player.SendMessage("PlayPuzzleStepSuccess");
        if (isOnBar)
        {
            // Completion is reported only when chilled on the bar; a flagon chilled elsewhere
            // plays the success sound but is not counted.
            GameObject.Find("Tavern Owner").SendMessage("CompletePuzzleStep", "chilled mead");
            Immobilize();
        }
    }

    public void Immobilize()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        // FreezeAll stops all physics movement and rotation, and the layer change below moves it
        // to the Default layer.
        rb.constraints = RigidbodyConstraints.FreezeAll;
        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
    }
}
