/*
 * Lets the player finish the monitor puzzle by dropping a replacement monitor on the desk. The
 * monitor snaps into place, the NPC responds and counts as helped, and the broken monitor's
 * lightning interaction is toggled.
 */
using UnityEngine;

public class MonitorDeskController : MonoBehaviour
{
    public GameObject player;
    public GameObject monitorNPCDialogue;
    public GameObject brokenMonitor;
    bool monitorReplaced;
    void OnTriggerEnter(Collider other)
    {
        // The parent's name is checked, not the collider's own; both the local flag and the NPC's
        // hasBeenHelped stop this running twice.
        if (other.transform.parent != null && other.transform.parent.name.Contains("PCMonitor") && !monitorReplaced && !monitorNPCDialogue.GetComponent<DialogueController>().hasBeenHelped)
        {
            Debug.Log(other.gameObject.name);
            SnappingObjectController so = other.GetComponent<SnappingObjectController>();
            // A collider without a snapping script is ignored and doesn't use up the one
            // replacement.
            if (so)
            {
                // Set before snapping so any trigger events from the snap cannot repeat the
                // rewards.
                monitorReplaced = true;
                so.SnapTo(transform);
                monitorNPCDialogue.SendMessage("RespondToEffect",6);
                monitorNPCDialogue.SendMessage("HelpNPC");
                player.SendMessage("PlayPuzzleStepSuccess");
                brokenMonitor.SendMessage("ToggleLightningable");
            }
        }
    }
}
