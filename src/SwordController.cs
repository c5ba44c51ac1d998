/*
 * Takes a sword blank through the forging puzzle: heat it in the forge chamber, hammer it on the
 * anvil, then quench it in the water trough or cauldron. Trigger callbacks record where the blank
 * is and snap it into place through the SnappingObjectController. Update starts heating once the
 * firepit reports it is aired, and cools the blade once the trough is filled. Each finished stage
 * moves the blacksmith's dialogue on with effect indexes 0 to 3 and sends a success message to the
 * player. Heating is a two-second iTween colour tween whose callback, MaxHeated, sets isHot, so
 * hammering is refused until that tween ends.
 */
using System.Collections;
using UnityEngine;

public class SwordController : MonoBehaviour
{

    /// <summary>
    /// Snapping is set up per target by changing its flags and offsets just before each SnapTo
    /// call.
    /// </summary>
    SnappingObjectController snappingController;

    //links
    public FirepitController forgeFirepit;
    public WaterContainerController waterTrough;
    public WaterContainerController cauldron;
    public GameObject blankModel;
    public GameObject swordModel;
    public AudioClip hammerSound;
    public AudioClip waterSound;
    public AudioSource audioSource;
    public BlacksmithController blacksmith;
    public DialogueController blacksmithDialogue;
    GameObject player;

    //states
    public bool inChamber = false;
    public bool readyToHeat = false;
    public bool isHeating = false;
    public bool isHot = false;
    public bool onAnvil = false;
    public bool isHammered = false;
    public bool inTrough = false;
    public int hammeringLeft = 3;
    public bool complete = false;

    // Use this for initialization
    void Start()
    {
        snappingController = GetComponent<SnappingObjectController>();

        // Keeps the DialogueController whose tagged object is a child of an object named
        // Blacksmith; if several match, the last one found wins.
        GameObject[] dialogues = GameObject.FindGameObjectsWithTag("Dialogue");
        foreach (GameObject dialogue in dialogues)
        {
            if (dialogue.transform.parent.name == "Blacksmith")
            {
                blacksmithDialogue = dialogue.GetComponent<DialogueController>();
            }
        }

        blacksmithDialogue.RespondToEffect(0);

        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // isHeating stops the two-second tween from restarting every frame while it runs.
        if (inChamber && forgeFirepit && forgeFirepit.isAired && !isHot && !isHeating)
        {
            HeatUp();
        }

        // waterTrough is set in OnTriggerEnter, so cooling needs the blade in the container and
        // the water present; a drained trough stops it.
        if (inTrough && !complete && isHot && isHammered && waterTrough && waterTrough.isFilled)
        {
            CoolDown();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Forge Chamber")
        {
            inChamber = true;
            // The firepit is found as a sibling under the chamber's parent, so each forge supplies
            // its own.
            forgeFirepit = other.transform.parent.GetComponentInChildren<FirepitController>();
            // Only a fresh blank snaps into the chamber; a heated or hammered one can pass through
            // without being grabbed.
            if (!isHot && !isHammered)
            {
                snappingController.snapRotation = false;
                snappingController.SnapTo(other.transform);
            }
        }

        else if (other.gameObject.name.Contains("Anvil"))
        {
            onAnvil = true;
            if (isHot && !isHammered)
            {
                snappingController.snapRotation = true;
                snappingController.SnapTo(other.transform);
            }
        }

        else if (other.gameObject.name.Contains("Hammer"))
        {
            if (onAnvil && isHot && !isHammered)
            {
                Hammer();
            }
        }

        else if (other.gameObject.name.Contains("Water Trough"))
        {
            inTrough = true;
            waterTrough = other.GetComponentInParent<WaterContainerController>();
            if (isHot && isHammered)
            {
                snappingController.snapRotation = true;
                // The 0.1 lift applies only to this SnapTo and is then cleared, so later snaps are
                // not raised by it.
                snappingController.relativeSnapPosition = new Vector3(0, .1f, 0);
                snappingController.SnapTo(other.transform);
                snappingController.relativeSnapPosition = Vector3.zero;
            }
        }

        else if (other.gameObject.name.Contains("Cauldron"))
        {
            // Unlike the trough, the cauldron is registered only when the blade is ready to
            // quench. Its 45 degree tilt stays on the snapping controller after this call, because
            // only the position offset is reset.
            if (isHot && isHammered)
            {
                inTrough = true;
                waterTrough = other.GetComponentInParent<WaterContainerController>();
                snappingController.snapRotation = true;
                snappingController.relativeSnapPosition = new Vector3(0, .8f, -.8f);
                snappingController.relativeSnapRotation = new Vector3(45, 0, 0);
                snappingController.SnapTo(other.transform);
                snappingController.relativeSnapPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Hitting the blank with an earth cube counts as a hammer blow, under the same conditions as
    /// the hammer trigger.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name.Contains("EarthCube"))
        {
            if (onAnvil && isHot && !isHammered)
            {
                Hammer();
            }
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Contains("Forge Chamber"))
        {
            inChamber = false;
            forgeFirepit = null;
        }

        else if (other.gameObject.name.Contains("Anvil"))
        {
            onAnvil = false;
        }

        else if (other.gameObject.name.Contains("Water Trough") || other.gameObject.name.Contains("Cauldron"))
        {
            inTrough = false;
            waterTrough = null;
        }
    }

    void HeatUp()
    {
        isHeating = true;
        // complete is cleared so a reheated sword can be quenched and completed again.
        complete = false;

        Hashtable args = new Hashtable();
        args.Add("color", Color.red);
        args.Add("time", 2f);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "MaxHeated");
        // MaxHeated fires only when the tween ends, so isHot stays false while the blank is
        // turning red.
        iTween.ColorTo(gameObject, args);

        blacksmithDialogue.RespondToEffect(1);
        player.SendMessage("PlayPuzzleStepSuccess");
    }

    void MaxHeated()
    {
        isHot = true;
        isHeating = false;
    }

    void Hammer()
    {
        Debug.Log("hammer sound");
        audioSource.PlayOneShot(hammerSound);
        // Three blows by default: the counter goes 3, 2, 1. On reaching 0 the blank is swapped for
        // the sword model, tinted red to match the hot blank.
        hammeringLeft--;
        if (hammeringLeft <= 0)
        {
            Debug.Log("sword is hammered!");
            isHammered = true;
            blankModel.SetActive(false);
            swordModel.GetComponent<MeshRenderer>().material.color = Color.red;
            swordModel.SetActive(true);

            blacksmithDialogue.RespondToEffect(2);
            player.SendMessage("PlayPuzzleStepSuccess");
        }
    }

    public void CoolDown()
    {
        // Guarded on isHot, so calling it a second time or on a cold blade does nothing.
        if (!isHot)
        {
            return;
        }

        isHot = false;
        audioSource.PlayOneShot(waterSound);
        Hashtable args = new Hashtable();
        args.Add("color", Color.white);
        args.Add("time", 2f);
        iTween.ColorTo(gameObject, args);

        // isHot was just cleared, so this really tests completion and hammering; an unhammered hot
        // blade quenched through this public method is cooled without completing.
        if (!complete && !isHot && isHammered)
        {
            Complete();
            player.SendMessage("PlayPuzzleStepSuccess");
        }
    }

    void Complete()
    {
        complete = true;
        blacksmithDialogue.RespondToEffect(3);
    }
}
