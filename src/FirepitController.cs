/*
 * Turns the pit into a fire puzzle piece by flipping flags on its SpellObjectController. A snapped
 * wood block makes it flammable, lighting it makes it airable, and airing it resizes the child
 * fire effect.
 */
using UnityEngine;

public class FirepitController : MonoBehaviour
{
    SpellObjectController spellObjectScript;
    public bool isOnFire;
    public bool isAired;
    // Start is called before the first frame update
    void Start()
    {
        // Cached in Start; the other methods rely on it being set.
        spellObjectScript = GetComponent<SpellObjectController>();
    }

    public void FireUp()
    {
        isOnFire = true;
        gameObject.SendMessage("PlaySound");
        // Airing only becomes possible after the pit is lit.
        spellObjectScript.isAirable = true;
    }

    public void Aired(float size)
    {
        isAired = true;
        GameObject bigFire = gameObject.GetComponentInChildren<ParticleController>().gameObject;
        // Sets an absolute uniform scale rather than multiplying: size 2 gives (2,2,2) whatever
        // the scale was before.
        bigFire.transform.localScale = new Vector3(size, size, size);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Wood Block"))
        {
            SnappingObjectController so = other.GetComponent<SnappingObjectController>();
            so.SnapTo(transform);
            spellObjectScript.isFlammable = true;
        }
    }
}
