/*
 * Kills the boss the first time it is hit by a collider tagged "Dragon Killer". It roars and plays
 * the fall animation, then tips over with a bounce. Its shooting is removed and its dialogue
 * appears. The exit wall, facing object and harmful area are switched off, and the tower's torches
 * fade out.
 */
using System.Collections;
using UnityEngine;

public class DragonController : MonoBehaviour {

    GameObject player;
    public DragonShootingController shootingController;
    public GameObject dialogue;
    public GameObject turnToFacePlayer;
    public GameObject harmfulArea;
    public GameObject towerDarkness;
    public AudioSource roarAudio;
    public Animator animator;
    public GameObject exitBlockingWall;
    /// <summary>
    /// Once set, this makes later hits do nothing, so the death sequence runs only once.
    /// </summary>
    bool dead;

    // Use this for initialization
    void Awake () {
        player = GameObject.FindGameObjectWithTag("Player");
	}

    void OnCollisionEnter(Collision collision)
    {
        if (!dead)
        {
            if (collision.collider.CompareTag("Dragon Killer"))
            {
                roarAudio.PlayOneShot(roarAudio.clip);
                animator.SetTrigger("Fall");
                dead = true;
                // The iTween call rotates the dragon to a local z angle of −95 degrees over one
                // second, with a bouncing ease-out.
                Hashtable ht = new Hashtable();
                ht.Add("rotation", new Vector3(0, 0, -95));
                ht.Add("islocal", true);
                ht.Add("time", 1);
                ht.Add("easetype", iTween.EaseType.easeOutBounce);
                iTween.RotateTo(gameObject, ht);
                // This destroys the whole object that holds the shooting controller, not just the
                // component.
                Destroy(shootingController.gameObject);
                dialogue.SetActive(true);
                exitBlockingWall.SetActive(false);
                turnToFacePlayer.SetActive(false);
                harmfulArea.SetActive(false);
                // Only direct children of towerDarkness are faded, each to transparent black over
                // two seconds.
                foreach (Transform torch in towerDarkness.transform)
                {
                    iTween.ColorTo(torch.gameObject, new Color(0,0,0,0), 2);
                }
            }
        }
    }
}
