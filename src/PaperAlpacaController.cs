/*
 * Accepts the first object whose name contains "Paper" when it enters the trigger. It advances the
 * dialogue, takes the item from the player, destroys it and plays success and pop sounds. After
 * that, hasPaper makes any later paper be ignored.
 */
using UnityEngine;

public class PaperAlpacaController : MonoBehaviour
{
	public GameObject player;
	public DialogueController dialogue;

	bool hasPaper;

    private void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.name.Contains("Paper") && !hasPaper)
		{
			hasPaper = true;
			dialogue.RespondToEffect(0f);
			dialogue.HelpNPC();
			player.GetComponent<PlayerController>().DropItem();
			Destroy(other.gameObject);
			GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
			GameObject.Find("CharacterController").GetComponent<PlayerSoundController>().PlayPopSound();
		}
    }
}
