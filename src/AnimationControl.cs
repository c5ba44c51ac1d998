/*
 * Feeds the player's Animator every frame: the Vertical and Horizontal axis values go in as Walk
 * and Turn. Sprint is set to 0.2 while Fire1 is held and to 0 otherwise. Start replaces any
 * animator assigned in the Inspector with the one on this object.
 */
using UnityEngine;

/// <summary>
/// Helps animate the player character with the right animations.
/// </summary>
public class AnimationControl : MonoBehaviour
{
	/// <summary>
	/// Animator attache to player.
	/// </summary>
	public Animator animator;
	/// <summary>
	/// Vertical input value
	/// </summary>
	float v;
	/// <summary>
	/// Horizontal input value.
	/// </summary>
	float h;
	/// <summary>
	/// Sprint input value.
	/// </summary>
	float sprint;

	// Start is called before the first frame update
	void Start()
	{
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{
		v = Input.GetAxis("Vertical");
		h = Input.GetAxis("Horizontal");

		Sprinting();

		animator.SetFloat("Walk", v);
		animator.SetFloat("Turn", h);
		animator.SetFloat("Sprint", sprint);
	}


	void Sprinting()
	{
		if (Input.GetButton("Fire1"))
		{
			sprint = 0.2f;
		}
		else
		{
			sprint = 0;
		}
	}
}
