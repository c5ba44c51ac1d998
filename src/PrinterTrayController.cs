/*
 * Paper entering the tray trigger snaps in and the dialogue responds. One second later the tray
 * slides in over 1.5 seconds, and when the slide ends ActivatePrinter turns the printer on.
 */
using UnityEngine;
using System.Collections;

public class PrinterTrayController : MonoBehaviour {

    public GameObject printer;
    public GameObject dialogue;
    public bool paperFed = false;

    void OnTriggerEnter(Collider other)
    {
        if (!paperFed && other.name.Contains("Paper"))
        {
            // This flag is set first, so any later paper entering the tray is ignored.
            paperFed = true;

            SnappingObjectController otherSnap = other.GetComponentInParent<SnappingObjectController>();
            otherSnap.SnapTo(transform);

            Invoke("MoveTrayIn", 1);

            dialogue.GetComponent<DialogueController>().RespondToEffect(0f);
        }
    }

    void MoveTrayIn()
    {
        // Only local x changes, to 0.044; y and z keep their current values.
        Vector3 newPos = new Vector3(0.044f, transform.localPosition.y, transform.localPosition.z);
        Hashtable moveParams = new Hashtable();

        moveParams.Add("position", newPos);
        moveParams.Add("islocal", true);
        moveParams.Add("time", 1.5f);
        moveParams.Add("oncompletetarget", gameObject);
        moveParams.Add("oncomplete", "ActivatePrinter");

        iTween.MoveTo(gameObject, moveParams);
    }

    void ActivatePrinter()
    {
        printer.SetActive(true);

        // An active dialogue is flagged with turnOffAfter instead of being deactivated at once.
        if (dialogue.GetComponent<DialogueController>().active)
            dialogue.GetComponent<DialogueController>().turnOffAfter = true;
        else
            dialogue.SetActive(false);
    }
}
