/*
 * Controls a bomb that snaps into a catapult slot, can travel along a set path, and explodes when
 * its fuse runs out or when it strikes an object tagged Explodable while burning. The explosion
 * spawns particles, ignites flammable objects nearby, tells the player to drop what it holds, and
 * destroys the bomb.
 */
using UnityEngine;
using System.Collections;

public class BombController : MonoBehaviour {

	private SnappingObjectController snappingController;
	private SpellObjectController spellController;
	private GameObject player;
	private GameObject explosionParticles;

	public float explosionRadius = 3.0f;
	public float fuseTime = 10f; 
	public Transform[] path;

	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
		explosionParticles = Resources.Load("Particles/Explosion Particles") as GameObject;
	}

	void Start () {
		snappingController = GetComponent<SnappingObjectController>();
		spellController = GetComponent<SpellObjectController>();
	}

	void OnTriggerEnter (Collider other) {
		// Only a trigger whose name contains both "Catapult" and "Bomb" takes the bomb.
		if (other.name.Contains("Catapult") && other.name.Contains("Bomb")){
			snappingController.SnapTo(other.transform);
		}
	}

	void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.tag == "Explodable" && spellController.isOnFire){
			Explode();
		}
	}

	public void StartFollowingPath (){
		Hashtable args = new Hashtable();
		args.Add("path", path);
		args.Add("time", 1.5f);
		iTween.MoveTo(gameObject, args);
	}

	public void IgniteFuse (){
		// Explode runs after fuseTime seconds (10 by default), but it does nothing unless the bomb
		// is still on fire at that moment.
		Invoke("Explode", fuseTime);
		GetComponent<AudioSource>().Play();
	}

	public void ExtinguishFuse (){
		GetComponent <AudioSource>().Stop();
	}

	public void Explode () {
		if(!spellController.isOnFire)
			return;

		gameObject.SendMessage("PlaySoundThenDestroy");

		Debug.Log("A BOMB?");
		GameObject particles = Instantiate(explosionParticles);
		particles.transform.position = transform.position;
		particles.GetComponent<ParticleSystem>().Emit(80);
		// Casts a sphere of explosionRadius at the bomb's position with zero travel, checking
		// layers 0 and 10 only.
		RaycastHit[] hits = Physics.SphereCastAll(gameObject.transform.position, explosionRadius, new Vector3(1, 0, 0), 0f, (1 << 0 | 1 << 10));
		foreach(RaycastHit hit in hits) {
			Debug.Log("Explosion touched : " + hit.collider.gameObject.name);
			// The bomb itself and anything named "Bomb" are skipped, so a blast ignites other
			// flammable objects but never other bombs.
			if(hit.collider.gameObject != gameObject && !hit.collider.gameObject.name.Contains("Bomb")){
				SpellObjectController scriptToControlObject = hit.transform.gameObject.GetComponentInParent<SpellObjectController>();
				if(scriptToControlObject && scriptToControlObject.isFlammable){
					scriptToControlObject.IgniteObject();
				}
			} 
		}
		player.SendMessage("DropItem");
		Destroy(gameObject); 
	}
}
