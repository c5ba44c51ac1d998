/*
 * Drives a beehive's bee swarm: Start caches the child named "Bee Particles", and the other
 * methods change that child's rotation, sound and particles, or free the hive to be carried.
 */
using UnityEngine;

public class BeeHiveController : MonoBehaviour {

	private GameObject beeParticles;
	void Start () {
		beeParticles = transform.FindChild("Bee Particles").gameObject; 
	}

	public void FallFromTree(){
		GetComponent<Rigidbody>().isKinematic = false;
		gameObject.layer = LayerMask.NameToLayer("Carryable");
	}

	public void TorchTheBees() {
		// Each bee method checks the cached child first, because TorchTheBees destroys it and
		// later calls must find nothing to act on.
		if(beeParticles){
			beeParticles.GetComponent<AudioSource>().Stop();
			beeParticles.GetComponent<ConstantRotate>().StopRotation();
			ParticleSystem angryParticles = beeParticles.GetComponent<ParticleSystem>();
			angryParticles.Play();
			// With emission at zero after Play, the particles already alive carry on but no new
			// ones spawn; they turn red and the child is destroyed 0.15 seconds later.
			angryParticles.emissionRate = 0;
			ParticleSystem.ColorOverLifetimeModule col = angryParticles.colorOverLifetime;
	     	col.color = Color.red;
			Destroy(beeParticles, 0.15f);
		}
	}

	public void SlowTheBees() {
		if(beeParticles){
			beeParticles.GetComponent<ConstantRotate>().HalfSpeed();
		}
	}

	public void QuickenTheBees() {
		if(beeParticles){
			beeParticles.GetComponent<ConstantRotate>().DoubleSpeed();
		}
	}

	public void FreezeTheBees() {
		if(beeParticles){
			beeParticles.GetComponent<ParticleSystem>().Pause();
			beeParticles.GetComponent<ConstantRotate>().StopRotation();
			beeParticles.GetComponent<AudioSource>().Stop();
		}
	}
}
