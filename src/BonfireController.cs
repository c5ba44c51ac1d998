/*
 * Lighting the bonfire plays its fire particles, makes the mountain key carryable, changes the
 * seer's dialogue settings, and marks the fire's spell object as no longer flammable.
 */
using UnityEngine;

public class BonfireController : MonoBehaviour {

	private ParticleSystem fireParticles;
	public GameObject mountainKey;
	public GameObject seer;

	void Start () {
		fireParticles = gameObject.GetComponentInChildren<ParticleSystem>();
	}

	public void LightBonfire(){
		mountainKey.layer = LayerMask.NameToLayer("Carryable");
		seer.GetComponentInChildren<DialogueController>().loopConversation = false;
		seer.GetComponentInChildren<DialogueController>().triggerEffectAfterFollowupDialogue = true;
		fireParticles.Play();
		GetComponentInChildren<SpellObjectController>().isFlammable = false;
	}
}
