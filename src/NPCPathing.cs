/*
 * Sends a NavMeshAgent to a target Transform and plays the hobble animation while it travels.
 * GoToTarget runs at Start when automaticallyMove is set, directly from other code, or after a
 * coroutine delay. It starts hobbling and sets isMoving, and Update then polls until the agent is
 * within stopping distance on the XZ plane and ends the hobble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NPCPathing : MonoBehaviour
{
	public Transform target;
	public bool automaticallyMove;

	NavMeshAgent agent;
	public NPCHobble hobbleScript;

	bool isMoving;

	// Start is called before the first frame update
	void Start()
	{
		agent = GetComponent<NavMeshAgent>();

		if (!hobbleScript)
		{
			hobbleScript = GetComponentInChildren<NPCHobble>();
		}

		if (automaticallyMove)
		{
			GoToTarget();
		}
	}

	public void GoToTarget()
	{
		if (hobbleScript)
		{
			hobbleScript.StartHobbling();
		}

		isMoving = true;
		agent.SetDestination(target.position);
	}

	public void DelayedGoToTarget(float seconds)
	{
		StartCoroutine(WaitThenGoToTarget(seconds));
	}

	IEnumerator WaitThenGoToTarget(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GoToTarget();
	}

	void Update()
	{
        if (isMoving)
		{
			// Check distance to target
			Vector2 agentDestination = new Vector2(agent.destination.x, agent.destination.z);
			// Height is dropped so a vertical offset between the agent and its destination can't
			// keep it from counting as arrived.
			Vector2 agentPos = new Vector2(agent.transform.position.x, agent.transform.position.z);
			if (Vector2.Distance(agentDestination, agentPos) <= agent.stoppingDistance)
			{
				// Check path / velocity
				if (agent.hasPath || agent.velocity.sqrMagnitude == 0f)
				{

                    if (hobbleScript)
					{
						hobbleScript.StopHobbling();
					}
					isMoving = false;
				}
			}
		}
	}

	/// <summary>
	/// This only retargets the agent to where it stands. isMoving stays true, so Update ends the
	/// hobble once the agent is within stopping distance.
	/// </summary>
	public void StopGoingToTarget()
	{
		agent.SetDestination(gameObject.transform.position);
	}
}
