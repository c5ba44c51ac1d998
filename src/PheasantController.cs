/*
 * Drives a bird that squawks on a random timer until fire or an electric shock kills it, then
 * swaps its live model for a roasted one. Start loads one cluck clip and schedules
 * PlayGobbleSound, which keeps rescheduling itself. CatchFire and Electrocute both set isDead,
 * play the cluck and schedule Cook.
 */
using UnityEngine;

public class PheasantController : MonoBehaviour {

    public GameObject pheasantAlive;
    public GameObject pheasantRoasted;
    public AudioClip[] gobbleSounds = new AudioClip[2];
    AudioClip cluckSound;
    AudioSource audSrc;
    bool isDead = false;
    public GameObject flameParticles;
    PlayOneSound soundPlayer;

	void Start () {

        audSrc = GetComponent<AudioSource>();
        soundPlayer = GetComponent<PlayOneSound>();

        // Random.Range with int arguments excludes the maximum, so the suffix is 1 to 4.
        string fileName = "Bird Sounds/chickensquawk-0" + Random.Range(1, 5);
        cluckSound = Resources.Load(fileName) as AudioClip;

        Invoke("PlayGobbleSound", Random.Range(1.25f, 10f));
    }

    void PlayGobbleSound()
    {
        // Returning here without rescheduling ends the squawk loop once the bird is dead.
        if (isDead) return;

        soundPlayer.sound = gobbleSounds[Random.Range(0, 2)];
        soundPlayer.PlaySoundThenDestroy();

        Invoke("PlayGobbleSound", Random.Range(4.25f, 15.5f));
    }

    public void CatchFire(float size = 1)
    {
        if (isDead) return;

        isDead = true;

        audSrc.clip = cluckSound;
        audSrc.Play();

        // The flame child is looked up at ignition; Cook destroys whatever object this field holds
        // at that time.
        flameParticles = gameObject.GetComponentInChildren<ParticleController>().gameObject;
        flameParticles.transform.localPosition = new Vector3(0.05f, 0.5f, 0.1f);
        flameParticles.transform.localScale = new Vector3(size, size, size);

        Invoke("Cook", 2);
    }

    public void Electrocute()
    {
        if (isDead) return;
        isDead = true;

        audSrc.clip = cluckSound;
        audSrc.Play();

        Invoke("Cook", cluckSound.length);
        iTween.ShakePosition(gameObject, Vector3.one * 0.075f, cluckSound.length);
    }

    public void Cook()
    {
        iTween.Stop(gameObject);

        if (flameParticles)
            Destroy(flameParticles);

        GameObject player = GameObject.Find("CharacterController");
        player.GetComponent<PlayerSoundController>().PlayPopSound();

        // If the player is carrying this bird, it is dropped while the Rigidbody held by the carry
        // joint still exists, since that Rigidbody is destroyed below.
        if (player.GetComponent<PlayerController>().itemCarryJoint.connectedBody && player.GetComponent<PlayerController>().itemCarryJoint.connectedBody.gameObject == gameObject)
        {
            player.GetComponent<PlayerController>().DropItem();
        }

        pheasantAlive.SetActive(false);
        pheasantRoasted.SetActive(true);

        Destroy(GetComponent<Rigidbody>());
    }
}
