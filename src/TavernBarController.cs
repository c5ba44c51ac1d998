/*
 * Watches the bar for a filled, chilled flagon and a plate with both drumstick and bread done, and
 * releases the tavern key when all of these hold. Trigger entries register and snap a plate, or a
 * filled flagon that is not already on a bar, and trigger exits forget them. A flagon that arrives
 * warm is kept as the current one. Update locks it in once it chills: this tells the tavern owner,
 * immobilizes the flagon and sets flagonDone.
 */
using UnityEngine;

public class TavernBarController : MonoBehaviour
{
    public FlagonController flagon;
    public PlateController plate;
    public GameObject tavernKey;
    public DialogueController tavernOwner;
    /// <summary>
    /// Makes sure the key release and the success sound happen only once.
    /// </summary>
    private bool puzzleDone = false;
    private bool flagonDone = false;
    GameObject player;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (!flagonDone && flagon && flagon.isChilled)
        {
            ReplaceFlagon(flagon);
        }

        if (flagon && plate && flagon.isFilled && flagon.isChilled && plate.drumstickDone && plate.breadDone && !puzzleDone)
        {
            //Sparkle and show Tavern Key
            tavernKey.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            tavernKey.GetComponent<KeyController>().FloatToHoverPos();
            tavernKey.layer = LayerMask.NameToLayer("Carryable");
            player.SendMessage("PlayPuzzleSuccess");
            puzzleDone = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("Plate") && other.gameObject.GetComponent<PlateController>() && !plate)
        {
            plate = other.gameObject.GetComponent<PlateController>();
            SnappingObjectController snappingController = plate.GetComponent<SnappingObjectController>();
            snappingController.SnapTo(transform);
        }

        if (other.name.Contains("Flagon") && other.gameObject.GetComponent<FlagonController>())
        {
            FlagonController newFlagon = other.gameObject.GetComponent<FlagonController>();
            // Only one flagon is held at a time; a second one is ignored until the first leaves.
            if (!flagon && newFlagon.isFilled && !newFlagon.isOnBar)
            {
                ReplaceFlagon(newFlagon);
            }
        }
    }

    void ReplaceFlagon(FlagonController flagon)
    {
        this.flagon = flagon;
        if (flagon.isChilled)
        {
            flagon.isOnBar = true;
            SnappingObjectController snappingController = flagon.GetComponent<SnappingObjectController>();
            snappingController.SnapTo(transform);
            GameObject.Find("Tavern Owner").SendMessage("CompletePuzzleStep", "chilled mead");
            flagon.Immobilize();
            flagonDone = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        // While plate is null this also matches any collider without a PlateController, which
        // leaves plate null anyway.
        if (other.gameObject.GetComponent<PlateController>() == plate)
        {
            plate = null;
        }

        if (other.gameObject.GetComponent<FlagonController>() == flagon)
        {
            if (flagon)
            {
                flagon.isOnBar = false;
            }
            flagon = null;
        }
    }
}
