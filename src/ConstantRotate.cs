/*
 * Spins the object every frame about one local axis. Time.deltaTime keeps the speed steady
 * whatever the frame rate. Public methods pause, resume, reverse or change the speed.
 */
using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
    private bool stopRotation;
    public float rotateSpeed = 1.0f;
    public bool rotateRight = true;
    public int axis = 3; // 1 is x, 2 is y, 3 is z
    public float rotSpeedModifier = 1f;

    // Update is called once per frame
    void Update()
    {

        // A paused object keeps its current angle, and rotation picks up from there when
        // StartRotation or ToggleRotation clears the flag.
        if (stopRotation)
        {
            return;
        }

        if (axis == 1)
        {
            // The degrees per frame are deltaTime × modifier × speed, negated when rotateRight is
            // set. For example, 0.02 × 1 × 1 gives −0.02 degrees this frame.
            gameObject.transform.Rotate(Time.deltaTime * rotSpeedModifier * rotateSpeed * (rotateRight ? -1 : 1), 0, 0); // axis, amount, what do you want to multiply it by, if true then negative speed
        }

        else if (axis == 2)
        {
            gameObject.transform.Rotate(0, Time.deltaTime * rotSpeedModifier * rotateSpeed * (rotateRight ? -1 : 1), 0); // axis, amount, what do you want to multiply it by, if true then negative speed
        }

        else if (axis == 3)
        {
            gameObject.transform.Rotate(0, 0, Time.deltaTime * rotSpeedModifier * rotateSpeed * (rotateRight ? -1 : 1)); // axis, amount, what do you want to multiply it by, if true then negative speed
        }

    }

    public void ToggleRotation()
    {
        stopRotation = !stopRotation;
    }

    public void StopRotation()
    {
        stopRotation = true;
    }

    public void StartRotation()
    {
        stopRotation = false;
    }

    public void ReverseRotation()
    {
        // This flips the sign of rotateSpeed without touching rotateRight, so the two reversals
        // cancel when both are applied.
        rotateSpeed *= -1;
    }

    public void DoubleSpeed()
    {
        // Starting from 1, repeated calls give 2, 4, 8 and then 16. At 16 the check fails, so 16
        // is the ceiling.
        if (rotSpeedModifier <= 8)
        {
            rotSpeedModifier *= 2;
        }
    }

    public void HalfSpeed()
    {
        // Starting from 1, repeated calls give 0.5, 0.25 and then 0.125. At 0.125 the check fails,
        // so 0.125 is the floor.
        if (rotSpeedModifier >= .25f)
        {
            rotSpeedModifier /= 2;
        }
    }
}
