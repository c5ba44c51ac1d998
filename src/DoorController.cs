/*
 * Opens a door or drawbridge by rotating it locally to openedAngle on the Y axis over one second,
 * keeping its starting X and Z angles.
 */
using UnityEngine;
using System.Collections;

public class DoorController : MonoBehaviour {

	public bool isOpen;
	public bool isDrawBridge;
	private Vector3 originalRotation;
	public float openedAngle = 25;

	void Start () {
		originalRotation = transform.localRotation.eulerAngles;
	}
	
	public void OpenDoor () {
		isOpen = true;
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("rotation", new Vector3(originalRotation.x, openedAngle, originalRotation.z));
		ht.Add("time", 1f);
		if(isDrawBridge){
			// Drawbridges bounce as they settle; doors spring open with an elastic ease.
			ht.Add("easetype", iTween.EaseType.easeOutBounce);
		} else {
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
		}
		iTween.RotateTo(gameObject, ht);
	}
}
