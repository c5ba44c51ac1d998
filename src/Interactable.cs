/*
 * Logs an interaction and, when the object has ObjectEffects, calls ActivateEffect(7).
 */
using UnityEngine;

public class Interactable : MonoBehaviour {

	public void Activate(GameObject player)
	{
		Debug.Log("Interaction activated.");

		ObjectEffects effectScript = this.gameObject.GetComponent<ObjectEffects>();
		if (effectScript) {
			effectScript.ActivateEffect(7);
		}
	}
}
