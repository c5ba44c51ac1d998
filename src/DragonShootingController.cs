/*
 * Runs a dragon's fire attack as a two-step cycle, driven by one countdown while the player stays
 * inside its trigger. Entering the trigger arms the countdown. When it runs out, Target starts the
 * fire animation and roar and restarts it. When it runs out again, a fireball launches toward the
 * stored point and the longer reload delay begins. The shared fields shotTimer and targeted decide
 * which step runs next. ShootFireAtPlayer and TargetImmediate let outside code start the cycle.
 */
using UnityEngine;

public class DragonShootingController : MonoBehaviour
{
    GameObject player;
    public float shotTimer;
    public float timeBetweenShots = 10f;
    public float firstShotDelay = 1f;
    public float targetThenShootDelay = 1f;
    public GameObject projectilePrefab;
    public Transform spawnLocation;
    public bool targeted;
    public Vector3 target;
    public const float projectileSpeed = 20f;
    public Animator animator;
    public AudioSource roarAudio;
    bool playerEntered;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Delays the first aim after scene start; trigger entry overwrites this value anyway.
        shotTimer = firstShotDelay;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only while positive, so a zero or negative value means "ready" until
        // something reloads it.
        if (shotTimer > 0.0f)
        {
            shotTimer -= Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // With defaults: 1 second after entry the dragon aims, 1 more second later it fires,
            // then it waits 10 seconds before aiming again.
            shotTimer = targetThenShootDelay;
            playerEntered = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerEntered = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (shotTimer <= 0.0f)
            {
                // Target does nothing unless the animator is idle, so this branch retries every
                // frame until the dragon can start the fire animation.
                if (!targeted)
                {
                    // Aims two units above the player's pivot, captured now; the fireball flies to
                    // this fixed point even if the player moves afterward.
                    Target(player.transform.position + Vector3.up * 2f);
                }
                else
                {
                    ShootFireAtTarget(DragonShootingController.projectileSpeed);
                    shotTimer = timeBetweenShots;
                }
            }
        }
    }

    public void Target(Vector3 position)
    {
        // Only starts a new attack from the idle state outside a transition, so it cannot restart
        // an attack that is already playing.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Dragon Idle") && !animator.IsInTransition(0))
        {
            animator.SetTrigger("Fire");
            roarAudio.PlayOneShot(roarAudio.clip);
            shotTimer = targetThenShootDelay;
            target = position;
            targeted = true;
        }
    }

    public void TargetImmediate(Vector3 position)
    {
        // Unlike Target, the aim point below is stored even when the dragon is busy; only the
        // animation, roar and shortened 0.75× delay depend on being idle.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Dragon Idle") && !animator.IsInTransition(0))
        {
            animator.SetTrigger("Fire");
            roarAudio.PlayOneShot(roarAudio.clip);
            shotTimer = targetThenShootDelay * 0.75f;
        }
        target = position;
        targeted = true;
    }

    /// <summary>
    /// The parameter shadows the class constant of the same name; callers that omit it get the
    /// constant's 20 units per second.
    /// </summary>
    public void ShootFireAtTarget(float projectileSpeed = DragonShootingController.projectileSpeed)
    {
        Vector3 shotDir = (target - spawnLocation.position);
        GameObject fireball = Instantiate(projectilePrefab, spawnLocation.position, spawnLocation.rotation);
        Rigidbody rb = fireball.GetComponent<Rigidbody>();
        // Normalizing makes the speed independent of distance: a target 5 or 50 units away both
        // give a 20 units/second fireball.
        rb.velocity = shotDir.normalized * projectileSpeed;
        targeted = false;
    }

    public void ShootFireAtPlayer()
    {
        // Only attacks while the player is inside the trigger, as tracked by the enter/exit
        // handlers.
        if (playerEntered)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Dragon Idle") && !animator.IsInTransition(0))
            {
                Target(player.transform.position + Vector3.up * 2f);
                shotTimer = targetThenShootDelay;
            }
        }
    }
}
