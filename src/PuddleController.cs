/*
 * Lets a puddle freeze into solid walkable ice and thaw back to deadly water. It does this by
 * toggling its Water Death child, the trigger flag on the puddle's collider, and the puddle's
 * material.
 */
using UnityEngine;

public class PuddleController : MonoBehaviour {

    public GameObject waterDeath;
    public GameObject waterPuddle;
    public Material waterMat;
    public Material iceMat;

    // Use this for initialization
    protected void Start ()
    {
        // The children are found by name here, replacing any values set in the inspector.
        waterDeath = transform.FindChild("Water Death").gameObject;
        waterPuddle = transform.FindChild("Water Puddle").gameObject;
    }
    
    public void FreezeOver()
    {
        waterDeath.SetActive(false);
        waterPuddle.GetComponent<Collider>().isTrigger = false;
        waterPuddle.GetComponent<MeshRenderer>().material = iceMat;
    }

    public void UnfreezePuddle()
    {
        if (waterPuddle.GetComponent<SpellObjectController>().isIced)
        {
            waterDeath.SetActive(true);
            waterPuddle.GetComponent<Collider>().isTrigger = true;
            waterPuddle.GetComponent<MeshRenderer>().material = waterMat;
        }
    }
}
