/*
 * Spins the object about its local Y axis and bobs it between hoverRange/2 below and above its
 * starting height. The bob reverses direction at each bound.
 */
using UnityEngine;

public class SpinAndFloat : MonoBehaviour
{

    Vector3 defaultPosition;
    public float rotateSpeed = 1f;
    public bool rotateRight = true;
    public float hoverRange = 1f;
    bool up = true;

    void Awake()
    {
        defaultPosition = gameObject.transform.position;
    }

    void Update()
    {
        // Turns rotateSpeed degrees per second, with a negative angle when rotateRight is set.
        gameObject.transform.Rotate(0f, Time.deltaTime * rotateSpeed * (rotateRight?-1:1), 0f);

        if (up)
        {
            if (gameObject.transform.position.y >= defaultPosition.y + (hoverRange/2))
            {
                up = false;
            } 
            else
            {
                // The bob speed is rotateSpeed × 0.005 units per second. With the defaults,
                // climbing 0.5 takes about 100 seconds.
                gameObject.transform.Translate(0f, Time.deltaTime * rotateSpeed * .005f, 0f);
            }
        }
        else
        {
            if (gameObject.transform.position.y <= defaultPosition.y - (hoverRange/2))
            {
                up = true;
            }
            else
            {
                gameObject.transform.Translate(0f, Time.deltaTime * rotateSpeed * -.005f, 0f);
            }
        }
    }
}
