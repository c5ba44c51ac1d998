/*
 * Opens the parent door once all three keys are in place. OnTriggerEnter identifies each key by
 * name substrings, sets its flag, snaps it into its slot and marks it as placed. Update watches
 * the three flags and, once all are set, schedules the door to open.
 */
using UnityEngine;

public class KeyDoorController : MonoBehaviour
{
    public bool tavern;
    public bool forge;
    public bool mountain;
    public GameObject tavernKeySlot;
    public GameObject forgeKeySlot;
    public GameObject mountainKeySlot;
    public DoorController door;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector value with the DoorController on this object or its parents.
        door = GetComponentInParent<DoorController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (tavern && forge && mountain && !door.isOpen)
        {
            // isOpen is set right away so later frames don't schedule OpenDoor again during the
            // one-second delay.
            door.isOpen = true;
            door.Invoke("OpenDoor", 1.0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A name must contain both words, so "Tavern Key" matches but a plain "Tavern" object does
        // not. Keys can arrive in any order, and flags never reset.
        if (other.gameObject.name.Contains("Tavern") && other.gameObject.name.Contains("Key"))
        {
            tavern = true;
            SnapKeyToSlot(other.gameObject, tavernKeySlot);
            other.gameObject.GetComponent<KeyController>().placedInDoor = true;
        }
        if (other.gameObject.name.Contains("Forge") && other.gameObject.name.Contains("Key"))
        {
            forge = true;
            SnapKeyToSlot(other.gameObject, forgeKeySlot);
            other.gameObject.GetComponent<KeyController>().placedInDoor = true;
        }
        if (other.gameObject.name.Contains("Mountain") && other.gameObject.name.Contains("Key"))
        {
            mountain = true;
            SnapKeyToSlot(other.gameObject, mountainKeySlot);
            other.gameObject.GetComponent<KeyController>().placedInDoor = true;
        }
    }

    void SnapKeyToSlot(GameObject key, GameObject slot)
    {
        SnappingObjectController so = key.GetComponent<SnappingObjectController>();
        so.SnapTo(slot.transform);
    }
}
