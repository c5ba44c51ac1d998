/*
 * Makes a geyser switch between an idle state and a shooting state every swapStateTimeInterval
 * seconds, starting idle. Each switch changes particle speed and angle, fades the volume and
 * toggles the hurt box. While shooting, an upward raycast pushes a rigidbody whose name contains
 * "Earth" upward and disables the hurt box. The first time that happens while the hurt box is on,
 * a puzzle success plays once.
 */
using UnityEngine;

public class GeyserController : MonoBehaviour
{
	private float currentStateTimer;
	private bool shooting = false;
	private bool verticalForce = false;

	public float lowVolume = 0.5f;
	public float highVolume = 1.0f;

	public ParticleSystem particles;
	public AudioSource audioSource;
	public PlayerSoundController playerSound;
	private BoxCollider hurtBox;

	public float verticalForceMaxDistance = 4.0f;
	public float verticalForceMagnitude = 10.0f;
	public float particlesFastLifetime = 2.0f;
	public float particlesFastSpeed = 12.0f;
	public float particlesFastAngle = 2.0f;

	public float particlesSlowLifetime = 0.75f;
	public float particlesSlowSpeed = 4.0f;
	public float particlesSlowAngle = 15.0f;
	private bool hittingEarthCube = false;
	public float swapStateTimeInterval = 5.0f;
	private bool solved = false;

	void Start()
	{
		// The first switch, into shooting, happens after one full interval.
		currentStateTimer = swapStateTimeInterval;
		hurtBox = GetComponent<BoxCollider>();
		SetSlowParticles();
		SetLowVolume();
	}

	void Update()
	{
		UpdateShootingState();

		if (verticalForce) {
			TryVerticalForce();
		}
	}

	void UpdateShootingState()
	{
		currentStateTimer -= Time.deltaTime;
		// Any overshoot past zero is dropped, so each state lasts at least the full interval.
		if (currentStateTimer < 0.0f)
		{
			currentStateTimer = swapStateTimeInterval;
			SwapShootingState();
		}
	}

	void TryVerticalForce()
	{
		// Cast a ray upwards from the geyser
		RaycastHit hit;
		Vector3 origin = transform.position;
		Vector3 upwards = Vector3.up;
		if (Physics.Raycast(origin, upwards, out hit, verticalForceMaxDistance))
		{
			// ... and if a particular object was hit, then add forces until it's too high
			if (hit.collider.attachedRigidbody && hit.collider.gameObject.name.Contains("Earth"))
			{
				hittingEarthCube = true;

				// The hurt box is on right after switching to shooting, so the first Earth hit in
				// a shooting phase can count; solved keeps the sound to one play.
				if (hurtBox.enabled && !solved)
				{
					playerSound.PlayPuzzleStepSuccess();
					solved = true;
				}
				hurtBox.enabled = false;

				// Gentle falloff with distance: magnitude 10 at 4 units gives 10/(16/1000+1) ≈
				// 9.84, so within the default range the force barely drops. It is applied every
				// frame while shooting.
				float force = verticalForceMagnitude / ((hit.distance * hit.distance) / 1000.0f + 1);
				Vector3 upwardForce = upwards * force;
				hit.collider.attachedRigidbody.AddForce(upwardForce);
			}
			else {
				// When the ray hits nothing, neither branch runs and the hurt box keeps its
				// previous state.
				hittingEarthCube = false;
				hurtBox.enabled = true;
			}
		}
	}

	void SwapShootingState()
	{
		if (shooting)
		{
			SetSlowParticles();

			DeactivateVerticalForce();

			SetLowVolume();

			shooting = false;
			// Turning the hurt box off when idle means only the shooting state can hurt.
			hurtBox.enabled = false;
		}
		else
		{
			SetFastParticles();

			ActivateVerticalForce();

			SetHighVolume();

			shooting = true;
			hurtBox.enabled = true;
		}
	}

	void SetLowVolume()
	{
		// iTween fades volume over half a second and keeps the current pitch.
		iTween.AudioTo(gameObject, lowVolume, audioSource.pitch, 0.5f);
	}

	void SetHighVolume()
	{
		iTween.AudioTo(gameObject, highVolume, audioSource.pitch, 0.5f);
	}

	void ActivateVerticalForce()
	{
		verticalForce = true;
	}

	void DeactivateVerticalForce()
	{
		verticalForce = false;
	}

	void SetSlowParticles()
	{

		// Particle modules are struct handles into the system, so writing through these local
		// copies still changes the live particle system.
		ParticleSystem.MainModule settings = particles.main;
		settings.startLifetime = particlesSlowLifetime;
		settings.startSpeed = particlesSlowSpeed;

		ParticleSystem.ShapeModule shapeSettings = particles.shape;
		shapeSettings.angle = particlesSlowAngle;
	}


	void SetFastParticles()
	{
		ParticleSystem.MainModule settings = particles.main;
		settings.startLifetime = particlesFastLifetime;
		settings.startSpeed = particlesFastSpeed;

		ParticleSystem.ShapeModule shapeSettings = particles.shape;
		shapeSettings.angle = particlesFastAngle;
	}
}
