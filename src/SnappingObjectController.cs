/*
 * Puts its object at a target. The player lets go of it if it carries it, its Rigidbody turns
 * kinematic, and it takes the target's position offset by relativeSnapPosition in the target's
 * frame and, with snapRotation, the target's rotation turned by relativeSnapRotation.
 */
using UnityEngine;

public class SnappingObjectController : MonoBehaviour
{
    public bool snapRotation = true;
    public Vector3 relativeSnapPosition;
    public Vector3 relativeSnapRotation;

    public void SnapTo(Transform target)
    {
        Rigidbody rBody = GetComponent<Rigidbody>();
        PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        if (player.itemCarryJoint.connectedBody == rBody)
        {
            player.DropItem();
        }

        rBody.isKinematic = true;
        transform.position = target.position + target.rotation * relativeSnapPosition;
        if (snapRotation)
        {
            transform.rotation = target.rotation * Quaternion.Euler(relativeSnapRotation);
        }
    }
}
