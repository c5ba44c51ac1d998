/*
 * Controls a spell particle system. It can remove itself half a second after its duration ends and
 * can glide to its parent's origin. When killed, it plays a sound, stops emitting, turns off its
 * box collider and is destroyed after one second.
 */
using System.Collections;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	private ParticleSystem partSys;
	public float spellSpeed;
	public bool selfDestroying;
	public AudioClip destroySound;

	// Start is called before the first frame update
	void Start()
	{
		partSys = GetComponent<ParticleSystem>();

		if(selfDestroying)
        {
			Destroy(gameObject, partSys.main.duration + 0.5f);
		}
	}

	public void TravelToNewDest()
	{
		Hashtable hash = new Hashtable();
		// Local zero is the parent's position, so the spell moves onto whatever it is parented to.
		// No time is given, so iTween's default duration applies.
		hash.Add("position", Vector3.zero);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeInQuad);
		iTween.MoveTo(gameObject, hash);
	}

	public void KillSystem()
	{
		if(destroySound)
        {
			AudioSource.PlayClipAtPoint(destroySound, transform.position);
		}
		partSys.playbackSpeed = 2;
		partSys.Stop();
		if(GetComponent<BoxCollider>())
        {
			GetComponent<BoxCollider>().enabled = false;
		}
		Destroy(gameObject, 1f);
	}
}
