/*
 * Tracks which named items are still needed for the food quest. Each delivery rewrites the two
 * follow-up lines of the child DialogueController, and the last delivery sets the dialogue to
 * trigger its effect afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class TavernOwnerController : MonoBehaviour
{
	/// <summary>
	/// Items the player needs to find
	/// </summary>
	public List<string> stepsLeft;
	public string[] response;

	// Preserved for changing the dialogue value on task completion.
	private DialogueController dialogueScript;

	private void Awake()
	{
        dialogueScript = GetComponentInChildren<DialogueController>();
		// Awake replaces any response set in the Inspector with two empty slots.
		response = new string[2];
	}

	// Call from the food puzzle items.
	public void CompletePuzzleStep(string step)
    {
		// An unknown or already delivered step makes Remove return false, so nothing changes.
		if (stepsLeft.Remove(step))
        {
			if(stepsLeft.Count == 1)
            {
				response[0] = "You got the " + step + "!";
				// For example, with stepsLeft {"bread","fish"}, delivering "bread" leaves one and
				// gives "Now we just need fish."
				response[1] = "Now we just need " + stepsLeft[0] + ".";
			}
            else if (stepsLeft.Count == 2)
            {
                response[0] = "You got the " + step + "!";
				response[1] = "Now we just need " + stepsLeft[0] + " and " + stepsLeft[1] + ".";
			}
			else
            {
                // This is reached when no steps remain, and also whenever three or more remain.
                response[0] = "You got the " + step + "! That means we've got a full meal!";
				response[1] = "Thanks, boss. Here, take this gem.";
				dialogueScript.triggerEffectAfterFollowupDialogue = true;
			}
			dialogueScript.firstTime = false;
			dialogueScript.loopConversation = false;
			dialogueScript.followupText = response;
        }
    }
}
