/*
 * A key for the door. When released it floats up to its hover point, set in the scene.
 */
using UnityEngine;

public class KeyController : MonoBehaviour
{
    public bool placedInDoor;
    public Transform hoverPoint;

    public void FloatToHoverPos()
    {
        iTween.MoveTo(gameObject, hoverPoint.position, 2f);
    }
}
