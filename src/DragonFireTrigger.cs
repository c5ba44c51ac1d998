/*
 * The first time the player enters this trigger, the dragon is told to fire at once at the
 * target's position.
 */
using UnityEngine;

public class DragonFireTrigger : MonoBehaviour {

	public GameObject target;
	public DragonShootingController dragonShootingController;
	public float projectileSpeed = 25f;
	public bool firstTime = true;

	void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Player") && firstTime){
			dragonShootingController.TargetImmediate(target.transform.position);
			firstTime = false;
		}
	}
}
