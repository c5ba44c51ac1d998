/*
 * Makes an object bob up and down and rock from side to side using two endless iTween loops. HopUp
 * and HopDown each name the other as their completion callback, and TiltRight and TiltLeft do the
 * same for rotation about local Z. StartHobbling starts both loops, and StopHobbling stops every
 * tween on the object and snaps the height and Z tilt back to rest.
 */
using System.Collections;
using UnityEngine;

public class NPCHobble : MonoBehaviour
{
	Vector3 groundedPos;
	public float hopHeight = 0.005f;
	public float hopDuration = 0.075f;
	public float tiltAmount = 0.02f;
	public float tiltDuration = 0.15f;
	bool firstTilt = true;

	// Start is called before the first frame update
	void Start()
	{
		// Only the y of this rest position is used later, when StopHobbling puts the object back
		// on the ground.
		groundedPos = transform.localPosition;
	}

	public void StartHobbling()
	{
		HopUp();

		// The integer overload excludes the maximum, so rand is 0 or 1 and each first tilt
		// direction is equally likely.
		int rand = Random.Range(0, 2);
		if(rand == 0)
		{
			TiltRight();
		}
		else
		{
			TiltLeft();
		}
	}

	public void HopUp()
	{
		Hashtable hash = new Hashtable();
		hash.Add("position", new Vector3(transform.localPosition.x, transform.localPosition.y + hopHeight, transform.localPosition.z));
		hash.Add("time", hopDuration);
		hash.Add("easetype", iTween.EaseType.easeOutQuad);
		hash.Add("oncomplete", "HopDown");
		hash.Add("islocal", true);
		iTween.MoveTo(this.gameObject, hash);
	}

	public void HopDown()
	{
		Hashtable hash = new Hashtable();
		hash.Add("position", new Vector3(transform.localPosition.x, transform.localPosition.y - hopHeight, transform.localPosition.z));
		hash.Add("time", hopDuration);
		hash.Add("easetype", iTween.EaseType.easeInQuad);
		hash.Add("oncomplete", "HopUp");
		hash.Add("islocal", true);
		iTween.MoveTo(this.gameObject, hash);
	}

	public void TiltRight()
	{
		Hashtable hash = new Hashtable();

		if(firstTilt)
		{
			// The first swing is half size so the rocking stays centred on zero. With tiltAmount
			// 0.02 the swings go +0.01, then -0.02, then +0.02, and so on.
			hash.Add("amount", new Vector3(0, 0, tiltAmount / 2));
			firstTilt = false;
		}
		else
		{
			hash.Add("amount", new Vector3(0, 0, tiltAmount));
		}

		hash.Add("time", tiltDuration);
		hash.Add("easetype", iTween.EaseType.easeOutQuad);
		hash.Add("oncomplete", "TiltLeft");
		hash.Add("islocal", true);
		iTween.RotateBy(this.gameObject, hash);
	}

	public void TiltLeft()
	{
		Hashtable hash = new Hashtable();

		if(firstTilt)
		{
			hash.Add("amount", new Vector3(0, 0, tiltAmount / -2));
			firstTilt = false;
		}
		else
		{
			hash.Add("amount", new Vector3(0, 0, -tiltAmount));
		}

		hash.Add("time", tiltDuration);
		hash.Add("easetype", iTween.EaseType.easeInQuad);
		hash.Add("oncomplete", "TiltRight");
		hash.Add("islocal", true);
		iTween.RotateBy(this.gameObject, hash);
	}

	public void StopHobbling()
	{
		iTween.Stop(gameObject);
		firstTilt = true;
		// Only the height and the Z tilt are reset. X and Z position and the other angles stay
		// where the tween left them.
		transform.localPosition = new Vector3(transform.localPosition.x, groundedPos.y, transform.localPosition.z);
		transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0));
	}
}
