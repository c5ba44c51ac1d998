/*
 * Turns this object every frame to face the same horizontal direction as a camera. If no camera is
 * assigned, it first looks one up: the player clone's child camera first, then the camera under
 * "Main Camera".
 */
using UnityEngine;

public class BillboardToCamera : MonoBehaviour {

    public Camera Camera;

    // Update is called once per frame
    void Update() {
        // don't rotate x or z so we don't look too steep
        if (Camera != null) {
            // Only the y and w parts of the camera's rotation are copied, so the object turns
            // about the vertical axis alone.
            transform.rotation = new Quaternion(0, Camera.transform.rotation.y, 0, Camera.transform.rotation.w);
        } else {
            // if camera is not set to main camera - find it!
            if (GameObject.Find("player_character(Clone)")) {
                // This lookup repeats every frame until a camera is found.
                Camera = GameObject.Find("player_character(Clone)").GetComponentInChildren<Camera>();
            } else if (GameObject.Find("Main Camera")) {
                Camera = GameObject.Find("Main Camera").GetComponentInChildren<Camera>();
            }

        }
    }
}
