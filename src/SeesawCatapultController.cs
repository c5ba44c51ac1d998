/*
 * Tips the seesaw up when an earth cube lands in its trigger, then lowers it again once the cube
 * has left or been destroyed. A launch is an iTween rotation to 40 degrees on X. When it finishes,
 * its FinishLaunching callback turns on a per-frame check, and Update then resets the seesaw to
 * -10 degrees as soon as no cube is loaded. A bomb resting on the seesaw is remembered and hides
 * the bomb snap point. After UpdateFanStatus has been called, a launch also tells that bomb to
 * start following its path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeesawCatapultController : MonoBehaviour
{
    private Quaternion originalRotation;
    public GameObject player;
    public GameObject bombSnap;
    private bool fansStopped = false;
    private GameObject currEarthCube;
    /// <summary>
    /// Stops a relaunch while a cube still sits in the trigger; it is cleared on exit or when the
    /// cube object is destroyed.
    /// </summary>
    public bool earthCubeLoaded = false;
    private bool checkForEarthCube = false;
    private GameObject currBomb;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name.Contains("EarthCube"))
        {
            if (!earthCubeLoaded)
            {
                earthCubeLoaded = true;
                currEarthCube = other.gameObject;
                LaunchCatapult();
            }
        }
        else if (other.gameObject.name.Contains("Bomb"))
        {

            currBomb = other.gameObject;
            bombSnap.SetActive(false);
        }
        else if (other.gameObject.tag == "Player")
        {
        }
    }

    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.name.Contains("EarthCube"))
        {
            earthCubeLoaded = false;
        }
        else if (other.gameObject.name.Contains("Bomb"))
        {

            currBomb = null;
            bombSnap.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed cube raises no OnTriggerExit, so a destroyed UnityEngine.Object comparing as
        // null is what clears the loaded flag here.
        if (!currEarthCube)
        {
            earthCubeLoaded = false;
        }

        if (checkForEarthCube)
        {
            if (!earthCubeLoaded)
            {
                ResetCatapult();
                checkForEarthCube = false;
            }
        }
    }

    public void UpdateFanStatus()
    {
        fansStopped = true;
    }

    void LaunchCatapult()
    {
        // Only the Y and Z of this rotation are reused, so both the launch and the reset tilt on X
        // alone and keep the seesaw's heading.
        originalRotation = gameObject.transform.rotation;
        if (fansStopped && currBomb)
        {
            currBomb.SendMessage("StartFollowingPath");
        }

        Hashtable args = new Hashtable();
        args.Add("rotation", new Vector3(40, originalRotation.eulerAngles.y, originalRotation.eulerAngles.z));
        args.Add("time", .7f);
        args.Add("easetype", iTween.EaseType.easeOutElastic);
        args.Add("oncomplete", "FinishLaunching");
        iTween.RotateTo(gameObject, args);
    }

    public void FinishLaunching()
    {
        checkForEarthCube = true;
    }

    void StartEarthCubeCheck()
    {
        checkForEarthCube = true;
    }

    void ResetCatapult()
    {
        bombSnap.SetActive(true);

        Hashtable args = new Hashtable();
        args.Add("rotation", new Vector3(-10, originalRotation.eulerAngles.y, originalRotation.eulerAngles.z));
        args.Add("time", .8f);
        args.Add("easetype", iTween.EaseType.linear);
        iTween.RotateTo(gameObject, args);
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);

        LaunchCatapult();
    }
}
