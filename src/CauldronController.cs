/*
 * Brews mead once a beehive sits in the cauldron, the cauldron holds water and its firepit burns.
 * Update checks these each frame; when all hold, it burns off the bees, starts bubbles and a
 * looping water sound, and fades the water brown before removing the hive. A flagon entering
 * afterwards gets filled.
 */
using UnityEngine;
using System.Collections;

public class CauldronController : MonoBehaviour {

	private WaterContainerController waterContainer;
	public ParticleSystem bubbles;
	public FirepitController cauldronFirepit;
	public AudioClip waterSound;
	public AudioSource audioSource;

	private GameObject beehive;
	private bool meadComplete;

	private GameObject player;

	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	void Start () {
		waterContainer = GetComponent<WaterContainerController>();
	}
	
	void Update () {
		// meadComplete latches, so the brewing runs only once.
		if(!meadComplete && waterContainer.isFilled && cauldronFirepit.isOnFire && beehive){
			Debug.Log("we have mead");
			meadComplete = true;
			beehive.GetComponentInChildren<BeeHiveController>().TorchTheBees();

			bubbles.Play();

			audioSource.clip = waterSound;
			audioSource.loop = true;
			audioSource.Play();

			Hashtable ht = new Hashtable();
			ht.Add("color", new Color(0.39f, 0.25f, 0.00f));
			ht.Add("time", 2f);
			// When the two-second fade ends, iTween calls Delete on the beehive object.
			ht.Add("oncompletetarget", beehive);
			ht.Add("oncomplete", "Delete");

			iTween.FadeTo(waterContainer.water, ht);
		}
	}
	void OnTriggerEnter (Collider other) {
		if(other.name.Contains("BeeHive")){
			// Only the first hive is kept and snapped in; leaving the trigger clears it.
			if(!beehive){
				beehive = other.gameObject;
				SnappingObjectController snapper = beehive.GetComponent<SnappingObjectController>();
				snapper.SnapTo(transform);
				player.SendMessage("PlayPuzzleStepSuccess");
			}
		} else if(other.name.Contains("Flagon") && meadComplete){
				player.SendMessage("PlayWaterSpell");
				player.SendMessage("PlayPuzzleStepSuccess");
				other.GetComponent<FlagonController>().FillMead();
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.name.Contains("BeeHive")){
			beehive = null;
		}
	}
}
