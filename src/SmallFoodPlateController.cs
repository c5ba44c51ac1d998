/*
 * Takes a drumstick item and a bread item dropped into its trigger. Each one is removed from the
 * player and shown as the matching plate model. CompleteStep counts the deliveries, and the second
 * one tells the waitress to respond with effect 1 and to help.
 */
using UnityEngine;

public class SmallFoodPlateController : MonoBehaviour
{
	public GameObject waitress;
	public GameObject drumstick;
	public GameObject bread;
	bool hasDrumstick;
	bool hasBread;

	GameObject player;

	int stepsCompleted;

	void CompleteStep()
    {
		// stepsCompleted goes up only on the first call, so the second call sees 1 and fires.
		// hasDrumstick and hasBread keep one item from counting twice.
		if(stepsCompleted == 1)
        {
			waitress.SendMessage("RespondToEffect", 1);
			waitress.SendMessage("HelpNPC");
		}
		else
        {
			stepsCompleted++;
		}
    }

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerEnter(Collider other)
    {
		// Name matching is case-sensitive: "drumstick" is lowercase here, and "Bread" below is
		// capitalised.
		if(other.gameObject.name.Contains("drumstick"))
        {
			if (!hasDrumstick)
            {
				player.GetComponent<PlayerController>().DropItem();
				Destroy(other.gameObject);
				drumstick.SetActive(true);
				hasDrumstick = true;
				player.GetComponent<PlayerSoundController>().PlayPopSound();
				player.SendMessage("PlayPuzzleStepSuccess");
				CompleteStep();
			}
		}
		else if(other.gameObject.name.Contains("Bread") && !hasBread)
        {
			player.GetComponent<PlayerController>().DropItem();
			Destroy(other.gameObject);
			bread.SetActive(true);
			hasBread = true;
			player.GetComponent<PlayerSoundController>().PlayPopSound();
			player.SendMessage("PlayPuzzleStepSuccess");
			CompleteStep();
		}
    }
}
