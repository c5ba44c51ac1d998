/*
 * A trigger plate that accepts a roasted pheasant and bread once each. For each item it snaps the
 * item onto itself, shows its own matching food object, and reports the step to the player and the
 * Tavern Owner object by SendMessage.
 */
using UnityEngine;

public class PlateController : MonoBehaviour {

    public GameObject tavernOwner;
    public GameObject drumstick, bread;
    public bool drumstickDone = false, breadDone = false;

    GameObject player;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter(Collider other)
    {
        if (!drumstickDone && other.gameObject.name.Contains("Pheasant Roasted"))
        {
            SnappingObjectController otherSnap = other.GetComponent<SnappingObjectController>();
            otherSnap.SnapTo(transform);

            drumstick.SetActive(true);
            drumstickDone = true;


            player.SendMessage("PlayPuzzleStepSuccess");
            GameObject.Find("Tavern Owner").SendMessage("CompletePuzzleStep", "roasted pheasant");
        } else if (!breadDone && other.gameObject.name.Contains("Bread"))
        {
            // The bread's snap controller may sit on a parent; if none is found, breadDone stays
            // false, so a later entry can still count.
            SnappingObjectController otherSnap = other.GetComponentInParent<SnappingObjectController>();

            if (otherSnap)
            {
                otherSnap.SnapTo(transform);

                bread.SetActive(true);
                breadDone = true;

                player.SendMessage("PlayPuzzleStepSuccess");
                GameObject.Find("Tavern Owner").SendMessage("CompletePuzzleStep", "bread");
            }
        }
    }

}
