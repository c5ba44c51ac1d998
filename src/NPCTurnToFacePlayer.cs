/*
 * Turns a transform about its vertical axis to face the player while the player is inside this
 * object's trigger. It can also turn back to its starting rotation once the player leaves. The
 * trigger callbacks set the target state, and Update eases toward it every frame. If the Rigidbody
 * moves faster than 0.2 after the first second, turning is switched off for good, and AllowTurning
 * can't switch it back on.
 */
using UnityEngine;

public class NPCTurnToFacePlayer : MonoBehaviour
{
	public Transform transformToRotate;
	Quaternion origRotation;

	GameObject player;
	bool facePlayer;
	Quaternion tgtRotation;
	Rigidbody rBody;
	bool hasBeenPushed = false;

	// 0: turn slowest ; 1: turn instantly
	[Range(0, 1)]
	public float smoothAmount = 1;
	public bool allowTurning = true;
	public bool moveBackToCenter = true;

	// Start is called before the first frame update
	void Start()
	{
		if (!transformToRotate)
		{
			transformToRotate = transform;
			// Update reads rBody every frame, so the rotated object needs a Rigidbody.
			rBody = GetComponent<Rigidbody>();
		}
		else
		{
			rBody = transformToRotate.GetComponent<Rigidbody>();
		}
		origRotation = transformToRotate.rotation;
		tgtRotation = origRotation;
	}

	// Update is called once per frame
	void Update()
	{
		if(rBody.velocity.magnitude > 0.2f && Time.time > 1) // Must be past the initial start
        {
			allowTurning = false;
			hasBeenPushed = true;
        }

		if(!allowTurning)
        {
			return;
        }

		if (facePlayer)
		{
			Vector3 playerPos = player.transform.position;
			Vector3 myPos = transformToRotate.position;
			// Y is zeroed so the rotation is a pure yaw and never tips toward the player's height.
			Vector3 lookPos = new Vector3(playerPos.x - myPos.x, 0, playerPos.z - myPos.z);
			tgtRotation = Quaternion.LookRotation(lookPos);
		}

		if (transformToRotate.rotation != tgtRotation)
		{
			float angleBetween = Quaternion.Angle(transformToRotate.rotation, tgtRotation);
			// Speed shrinks with the remaining angle, which gives an ease-out. With smoothAmount 1
			// and 90° to go, the speed is 90/180*1500 = 750°/s. With smoothAmount 0 it is
			// 90/180*500 = 250°/s.
			float rotateSpeed = angleBetween / 180 * ((smoothAmount * 1000) + 500) * Time.deltaTime;

			transformToRotate.rotation = Quaternion.RotateTowards(transformToRotate.rotation, tgtRotation, rotateSpeed);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			player = other.gameObject;
			facePlayer = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			facePlayer = false;

			if (moveBackToCenter)
			{
				tgtRotation = origRotation;
			}
		}
	}

	public void DisallowTurning()
	{
		allowTurning = false;
	}

	public void AllowTurning()
	{
		if (hasBeenPushed) // It should remain disallowed
			return;

		allowTurning = true;
	}
}
