/*
 * Holds a container's water as its first child and changes it in response to spells. Filling shows
 * the water, freezing swaps in the ice material, and torching thaws ice or, if the water is
 * liquid, drains it. Anything waterable that enters the container is doused.
 */
using UnityEngine;

public class WaterContainerController : MonoBehaviour
{
    public GameObject water;
    public bool isFilled;
    public bool isFrozen = false;
    public Material waterMat;
    public Material iceMat;

    // Use this for initialization
    void Start()
    {
        water = transform.GetChild(0).gameObject;
    }

    public void TorchWater()
    {
        // Torching frozen water only thaws it; a second torch is needed to drain it.
        if (isFilled && !isFrozen)
        {
            isFilled = false;
            water.SetActive(false);
        }
        else if (isFilled && isFrozen)
        {
            isFrozen = false;
            water.GetComponent<MeshRenderer>().material = waterMat;
        }
    }

    public void FillWater()
    {
        if (!isFilled)
        {
            isFilled = true;
            water.SetActive(true);
        }
    }

    public void FreezeWater()
    {
        if (isFilled && !isFrozen)
        {
            isFrozen = true;
            water.GetComponent<MeshRenderer>().material = iceMat;
        }
    }

    void OnTriggerEnter(Collider other)
    {

        SpellObjectController spellobj = other.GetComponent<SpellObjectController>();
        if (spellobj && spellobj.isWaterable)
        {
            spellobj.DouseObject();
        }
    }
}
