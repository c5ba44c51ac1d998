/*
 * Opens the drawbridge once the rope counter reaches zero. Tentacles appear only when the moat
 * water isn't iced, and a success sound plays.
 */
using UnityEngine;

public class DrawbridgeRopesController : MonoBehaviour
{
    public DoorController drawbridge;
    public int ropesToBreak = 2;
    private bool drawbridgeOpened;
    public GameObject tentacles;
    public PuddleController moat;

    void Update()
    {
        // The drawbridgeOpened latch makes this run once, even if BreakRope drives the counter
        // below zero.
        if (!drawbridgeOpened && ropesToBreak <= 0)
        {
            drawbridge.OpenDoor();
            if (!moat.waterPuddle.GetComponent<SpellObjectController>().isIced)
            {
                tentacles.SetActive(true);
            }
            drawbridgeOpened = true;
            GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
        }
    }
    void BreakRope()
    {
        // With the default of 2, a second call reaches zero and the next Update opens the bridge.
        ropesToBreak = ropesToBreak - 1;
    }
}
