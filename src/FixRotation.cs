/*
 * Locks the object's world rotation to its Awake value, reapplied after each frame's updates.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour
{
    Quaternion rotation;

    void Awake()
    {
        rotation = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = rotation;
    }
}
