/*
 * A dragon's projectile that whooshes on spawn. When it hits anything except the player or a layer
 * named with "Dragon" or "Ignore Raycast", it melts stairs or pushes a rigidbody, then
 * disintegrates.
 */
using UnityEngine;

public class DragonProjectileController : MonoBehaviour {
	
	public AudioClip whooshSound;
	public AudioClip explosionSound;
	private AudioSource audioSource;
	
	void Start () {
		audioSource = GetComponent<AudioSource>();
		audioSource.PlayOneShot(whooshSound);
	}
	
	void OnTriggerEnter (Collider other) { 	
		if (!other.CompareTag("Player") && 
			!LayerMask.LayerToName(other.gameObject.layer).Contains("Dragon") && 
			!LayerMask.LayerToName(other.gameObject.layer).Contains("Ignore Raycast")) {
			
			if(other.name.Contains("Stairs_Meltable")) {
				other.GetComponentInParent<MeltingStairsController>().Melt();
			} 
			else if (other.attachedRigidbody) {
                // Force 200 from the projectile's position, radius 10, lifted by an upwards
                // modifier of 2.
                other.attachedRigidbody.AddExplosionForce(200, transform.position, 10, 2.0F);
                Debug.Log("Hit a rigidbody");
            }
			Disintegrate();
		}
	}
	
	void Disintegrate(){
		audioSource.PlayOneShot(explosionSound);
		GetComponent<ParticleSystem>().Stop();
		// Disabling the collider stops further hits while the explosion sound plays for two
		// seconds before removal.
		GetComponent<Collider>().enabled = false;

		Invoke("Delete", 2f);		
	}
	
	void Delete(){
		Destroy(gameObject);
	}
}
