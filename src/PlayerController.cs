/*
 * The player: Vertical walks and Horizontal turns it, a ray forward finds the character,
 * Interactable, carryable item or spell object it faces, and E or pad X talks, interacts, picks up
 * or drops. Once EnableWand has been received, keys 1-6 or the pad's wheel pick a spell and Fire2
 * casts it. Harmful and Deadly things send it back to where it started. It drives the HUD on the
 * rig's canvas by message.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float walkSpeed = 3f;
    public float turnSpeed = 120f;
    public float reach = 3f;
    public float pushForce = 10f;
    public GameObject earthCubePrefab;
    public FixedJoint itemCarryJoint;

    /// <summary>
    /// Index i pairs key Alpha1 + i with SpellType i + 1 and with the MainUI message name plus
    /// "Active". This order must match SpellType from FIRE onward.
    /// </summary>
    static readonly string[] spellNames = { "Fire", "Water", "Earth", "Air", "Ice", "Lightning" };

    private MainUI mainUI;
    private bool paused;
    private bool inDialogue;
    private bool memoOpen;
    private bool wandEnabled;
    private SpellType spell = SpellType.NONE;
    /// <summary>
    /// Recorded in Start and restored by Die.
    /// </summary>
    private Vector3 spawnPosition;
    private Quaternion spawnRotation;

    // What the player faces this frame
    private GameObject activatable;
    /// <summary>
    /// Cleared and refilled by Face every frame, so a target is never kept after the ray stops
    /// hitting it.
    /// </summary>
    private Rigidbody carryable;
    private SpellObjectController spellObject;
    /// <summary>
    /// These hold the last value sent to MainUI, so HUD messages go out only when the value
    /// changes.
    /// </summary>
    private bool dialogueAvailable;
    private bool interactionAvailable;

    void Start()
    {
        // Needs a parent whose children hold a MainUI; in the rig that parent is the root, which
        // also holds the HUD.
        mainUI = transform.parent.GetComponentInChildren<MainUI>();
        spawnPosition = transform.position;
        spawnRotation = transform.rotation;
    }

    void Update()
    {
        // While paused, nothing runs, not even Face, so the HUD prompts keep their last state.
        if (paused)
            return;

        if (!inDialogue && !memoOpen)
        {
            // Translate works in local space. Vertical at 1 with walkSpeed 4 moves the player 4
            // units per second along its own forward.
            transform.Translate(Vector3.forward * Input.GetAxis("Vertical") * walkSpeed * Time.deltaTime);
            transform.Rotate(0, Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0);
        }

        Face();

        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            // Sends true only for pad X without E. If both keys are down on the same frame, E wins
            // and false is sent.
            mainUI.SendMessage("ShowControllerSpells", !Input.GetKeyDown(KeyCode.E));
            Use();
        }

        // PickSpell runs even during dialogue or a memo; only casting is blocked then.
        if (wandEnabled)
        {
            PickSpell();
            if (Input.GetButtonDown("Fire2") && !inDialogue && !memoOpen)
                Cast();
        }
    }

    void Face()
    {
        bool dialogue = false;
        bool interaction = false;
        activatable = null;
        carryable = null;
        spellObject = null;

        RaycastHit hit;
        // Only the first collider within reach along forward counts.
        if (Physics.Raycast(transform.position, transform.forward, out hit, reach))
        {
            // These look on the hit object itself, not its parents, so a DialogueController must
            // share its object with the collider. Spell objects, by contrast, are found through
            // parents.
            dialogue = hit.collider.GetComponent<DialogueController>() != null;
            interaction = hit.collider.GetComponent<Interactable>() != null;
            if (dialogue || interaction)
                activatable = hit.collider.gameObject;
            // attachedRigidbody can be null, and then nothing can be carried.
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Carryable"))
                carryable = hit.collider.attachedRigidbody;
            spellObject = hit.collider.GetComponentInParent<SpellObjectController>();
        }

        // A carryable target also turns on the interaction prompt.
        interaction = interaction || carryable != null;
        if (dialogue != dialogueAvailable)
        {
            dialogueAvailable = dialogue;
            mainUI.SendMessage("SetDialogueAvailable", dialogue);
        }
        if (interaction != interactionAvailable)
        {
            interactionAvailable = interaction;
            mainUI.SendMessage("SetInteractionAvailable", interaction);
        }
    }

    void Use()
    {
        // The order sets priority: memo, then drop, then activate, then pick up. While carrying
        // something, E in front of the wizard drops the item instead of talking.
        if (memoOpen)
            mainUI.SendMessage("NextMemoText");
        else if (itemCarryJoint.connectedBody)
            DropItem();
        else if (activatable)
            activatable.SendMessage("Activate", gameObject);
        else if (carryable)
        {
            itemCarryJoint.connectedBody = carryable;
            mainUI.SendMessage("SetGrabbing", true);
        }
    }

    void PickSpell()
    {
        for (int i = 0; i < spellNames.Length; i++)
        {
            // KeyCode Alpha1 through Alpha6 are consecutive. For example, key 3 gives i 2, which
            // sends "EarthActive" and selects EARTH.
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                mainUI.SendMessage("ShowControllerSpells", false);
                mainUI.SendMessage(spellNames[i] + "Active", true);
                ChangeSpell((SpellType)(i + 1));
            }
        }

        // On the press frame, GetKey is also true, so both TransposeControllerSpellsToCenter and
        // UpdateSpellWheelSelected are sent.
        if (Input.GetKeyDown(KeyCode.JoystickButton4) || Input.GetKeyDown(KeyCode.JoystickButton5))
        {
            mainUI.SendMessage("ShowControllerSpells", true);
            mainUI.SendMessage("TransposeControllerSpellsToCenter");
        }

        if (Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton5))
        {
            mainUI.SendMessage("UpdateSpellWheelSelected",
                new Vector2(Input.GetAxis("Joystick Right Stick X"), Input.GetAxis("Joystick Right Stick Y")));
        }
        else if (Input.GetKeyUp(KeyCode.JoystickButton4) || Input.GetKeyUp(KeyCode.JoystickButton5))
        {
            mainUI.SendMessage("TransposeControllerSpellsToCorner");
        }
    }

    void Cast()
    {
        // Earth needs no target. It places a cube 2 units ahead with the player's rotation,
        // whatever is faced.
        if (spell == SpellType.EARTH)
        {
            Instantiate(earthCubePrefab, transform.position + transform.forward * 2f, transform.rotation);
            return;
        }

        if (!spellObject)
            return;

        // NONE has no case, so casting before a spell is picked does nothing.
        switch (spell)
        {
            case SpellType.FIRE:
                if (spellObject.isFlammable)
                    spellObject.IgniteObject();
                break;
            case SpellType.WATER:
                if (spellObject.isWaterable)
                {
                    spellObject.DouseObject();
                    GetComponent<PlayerSoundController>().PlayWaterSpell();
                }
                break;
            case SpellType.AIR:
                // Moveable is checked before airable. With pushForce 5, the push is the forward
                // direction times 5.
                if (spellObject.isMoveable)
                    spellObject.PushObject(transform.forward * pushForce);
                else if (spellObject.isAirable)
                    spellObject.AirObject();
                break;
            case SpellType.ICE:
                if (spellObject.isIceable)
                    spellObject.FreezeObject();
                break;
            case SpellType.LIGHTNING:
                if (spellObject.isLightningable)
                    spellObject.ElectrocuteObject();
                break;
        }
    }

    public void DropItem()
    {
        // Also runs when nothing is carried and still sends SetGrabbing false. Die relies on this.
        itemCarryJoint.connectedBody = null;
        mainUI.SendMessage("SetGrabbing", false);
    }

    /// <summary>
    /// These handlers are private, so only SendMessage with these exact names reaches them.
    /// </summary>
    void Paused(bool display)
    {
        paused = display;
    }

    void InDialogue(bool display)
    {
        inDialogue = display;
    }

    void MemoOpen(bool display)
    {
        memoOpen = display;
    }

    /// <summary>
    /// Sets only the flag and the spell HUD; the wand object itself is not activated here.
    /// </summary>
    void EnableWand()
    {
        wandEnabled = true;
        mainUI.SendMessage("ShowSpellsUI", true);
    }

    void ChangeSpell(SpellType newSpell)
    {
        spell = newSpell;
    }

    void PickupCoin()
    {
        // Needs a GameController whose static gController is set.
        GameController.gController.numCoins++;
        mainUI.SendMessage("SetCoins", GameController.gController.numCoins);
    }

    void Die()
    {
        DropItem();
        transform.position = spawnPosition;
        transform.rotation = spawnRotation;
        // Sets the fade fully opaque first, so FadeFromBlack starts from black.
        mainUI.UpdateFadeAmount(1f);
        mainUI.FadeFromBlack();
    }

    void OnTriggerEnter(Collider other)
    {
        // Harmful and Deadly have the same effect here, by trigger or by collision.
        if (other.CompareTag("Harmful") || other.CompareTag("Deadly"))
            Die();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Harmful") || collision.collider.CompareTag("Deadly"))
            Die();
    }
}
