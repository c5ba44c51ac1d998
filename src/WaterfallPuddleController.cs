/*
 * Controls a puddle at the foot of a waterfall that an earth cube can dam. Blocking raises the
 * puddle by waterVerticalMove over two seconds and stops the falling water; unblocking lowers it
 * to its starting height and restarts the flow. While the puddle is iced these moves are held
 * back, and UnfreezePuddle then applies whichever one the current blocked and waterRaised pair
 * calls for. Update treats a destroyed cube as having left.
 */
using UnityEngine;

public class WaterfallPuddleController : PuddleController
{
    public bool blocked = false;
    public bool waterRaised = false;
    public GameObject earthCube;
    public GameObject waterStreams;
    /// <summary>
    /// With the default of 0.8, a blocked puddle rises 0.8 units above originalPosition.
    /// </summary>
    public float waterVerticalMove = 0.8f;
    private Vector3 originalPosition;
    private ParticleSystem waterfallParticleSystem;

    // Use this for initialization
    protected void Start()
    {
        base.Start();
        // Captured at Start, so FillUp and FlowOut both move relative to this one height rather
        // than to the current one.
        originalPosition = waterPuddle.transform.position;
        waterfallParticleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
    }

    void Update()
    {
        // A destroyed cube raises no trigger exit, so this unblocks in its place.
        if (blocked && !earthCube)
        {
            Unblock();
        }
    }

    public void FreezeOver()
    {
        base.FreezeOver();
        StopParticles();
        // Freezing counts as a puzzle step only when the cube is already damming the flow.
        if (blocked)
        {
            GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
        }
    }
    void StopParticles()
    {
        waterfallParticleSystem.Stop();
        if (waterStreams)
        {
            waterStreams.SetActive(false);
        }
    }

    void StartParticles()
    {
        waterfallParticleSystem.Play();
        if (waterStreams)
        {
            waterStreams.SetActive(true);
        }
    }
    public void UnfreezePuddle()
    {
        base.UnfreezePuddle();
        if (waterPuddle.GetComponent<SpellObjectController>().isIced)
        {
            // Three cases: dammed but still low, fill up; open but still raised, drain; open and
            // low, just restart the particles. Dammed and raised needs nothing.
            if (blocked && !waterRaised)
            {
                FillUp();
            }
            else if (!blocked && waterRaised)
            {
                FlowOut();
            }
            else if (!blocked && !waterRaised)
            {
                StartParticles();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("EarthCube"))
        {
            // Only the first cube to arrive becomes the dam; another one arriving while blocked is
            // ignored. Exit checks only the name, so either cube leaving unblocks.
            if (!blocked)
            {
                earthCube = other.gameObject;
                Block();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name.Contains("EarthCube"))
        {
            if (blocked)
            {
                earthCube = null;
                Unblock();
            }
        }
    }

    private void Block()
    {
        if (!blocked)
        {
            blocked = true;
            // Iced water does not rise, but blocked is still set so that thawing can fill it
            // later.
            if (!waterPuddle.GetComponent<SpellObjectController>().isIced)
            {
                FillUp();
            }
        }
    }

    private void Unblock()
    {
        if (blocked)
        {
            blocked = false;
            if (!waterPuddle.GetComponent<SpellObjectController>().isIced)
            {
                FlowOut();
            }
        }
    }

    private void FillUp()
    {
        // waterRaised stops repeated calls from re-running the tween and the success message.
        if (!waterRaised)
        {
            iTween.MoveTo(waterPuddle, originalPosition + Vector3.up * waterVerticalMove, 2);
            StopParticles();
            waterRaised = true;
            GameObject.Find("CharacterController").SendMessage("PlayPuzzleStepSuccess");
        }
    }

    private void FlowOut()
    {
        if (waterRaised)
        {
            iTween.MoveTo(waterPuddle, originalPosition, 2);
            StartParticles();
            waterRaised = false;
        }
    }
}
