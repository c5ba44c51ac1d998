/*
 * Runs the player's on-screen display: the cursor icon, the spell panel, dialogue, memos, the
 * checkpoint banner, the pause menu and screen fades. Awake finds child Image and Text components
 * by exact GameObject name, stores them in fields and sets their starting visibility, so later
 * methods only toggle enabled flags, sprites or colours. Four flags (grabbing, interaction,
 * dialogue, spell selected) feed ChangeState, which picks one cursor icon. usingController picks
 * keyboard or controller art for the spell panel and the E/X prompts. Update reads input only
 * while paused, to drive a five-entry menu cursor. The player object is found by tag and sent
 * messages such as Paused, InDialogue, MemoOpen, ChangeSpell and Die.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class MainUI : MonoBehaviour {
	// The UI for the player
	private Image keyboardFire;
	private Image keyboardFireBackground;
	private Image keyboardWater;
	private Image keyboardWaterBackground;
	private Image keyboardAir;
	private Image keyboardAirBackground;
	private Image keyboardEarth;
	private Image keyboardEarthBackground;
	private Image keyboardIce;
	private Image keyboardIceBackground;
	private Image keyboardLightning;
	private Image keyboardLightningBackground;
	private Image keyboardNumberOneKey;
	private Image keyboardNumberTwoKey;
	private Image keyboardNumberThreeKey;
	private Image keyboardNumberFourKey;
	private Image keyboardNumberFiveKey;
	private Image keyboardNumberSixKey;
	private Image controllerSpellWheel;
	private Image controllerFire;
	private Image controllerFireBackground;
	private Image controllerWater;
	private Image controllerWaterBackground;
	private Image controllerAir;
	private Image controllerAirBackground;
	private Image controllerEarth;
	private Image controllerEarthBackground;
	private Image controllerIce;
	private Image controllerIceBackground;
	private Image controllerLightning;
	private Image controllerLightningBackground;
	private Image controllerLeftBumper;
	private Image controllerRightBumper;

	// The UI for cursor (or crosshair)
	private Image cursorInteract;
	private Image cursorTalk;
	private Image cursorGrabbing;
	private Image cursorX;
	private Image cursorE;
	private Image cursorWandActive;
	private Image cursorWandInactive;
    private Image cursorNoWand;

	//Other UIs
    private Image memoBackground;
	private Image controllerMoreText;
	private Image keyboardMoreText;
	private Image textBubble;
	private Image keyboardMoreTextDialogue;
	private Image controllerMoreTextDialogue;
	private Image checkpointBackground;
	private Image portrait;
	private Image portraitBorder;
	private Image portraitAccessory;

	//Texts
	private Text memoText1;
	private Text memoText2;
	private Text memoText3;
	private Text memoText4;
	private Text memoText5Controller;
	private Text memoText5Keyboard;
	private Text memoText6;
	private Text coins;
	private Text dialogueTextbox;
	private Text checkpointText;

	/// <summary>
	/// Number of the memo page shown, from 1 to 6, or -1 while the memo is closed; NextMemoText
	/// does nothing at -1.
	/// </summary>
	private int currentText = -1;

    public Transform controllerSpellsGroup;
	public Transform centerOfScreen;
    /// <summary>
    /// Multiplies the group's saved local scale when it moves to the centre; for example a scale of
    /// (1,1,1) becomes (2,2,2) with the default of 2.
    /// </summary>
    public float spellGroupCenterScaling = 2f;
    /// <summary>
    /// While true, ChangeState hides every cursor icon and prompt, and the two Transpose methods
    /// use it to ignore repeated calls.
    /// </summary>
    private bool spellGroupInCenter;
    /// <summary>
    /// Saved by TransposeControllerSpellsToCenter and restored by
    /// TransposeControllerSpellsToCorner.
    /// </summary>
    private Vector3 spellGroupCornerPosition;
    private Vector3 spellGroupOriginalScale;
    /// <summary>
    /// Chooses controller art over keyboard art for spell icons, memo and dialogue prompts, and the
    /// X prompt over the E prompt.
    /// </summary>
    private bool usingController = true;
    /// <summary>
    /// True while the controls modal is shown and the options modal is hidden; Select's third entry
    /// reads it to toggle between the two.
    /// </summary>
    private bool controlsOpen = true;
    public GameObject player;
    private bool grabbing;
    private bool spellSelected;
    private bool interactionAvailable;
    private bool dialogueAvailable;
    /// <summary>
    /// Gate for every *Active method and for the full branch of ShowControllerSpells; while false,
    /// highlight requests are ignored.
    /// </summary>
    private bool spellUIActive;
    /// <summary>
    /// Update reads menu input only while this is true, and ChangeInput shows a menu cursor only
    /// while it is true.
    /// </summary>
    private bool paused;

    //Pause screen
    public Text pauseModal;
    public Text controlsModal;
    public Text optionsModal;
    public Image backgroundColor;
    public Image cursorMouse;
    /// <summary>
    /// Minimum number of seconds between two MoveCursor steps. It is static, so every instance
    /// shares one value.
    /// </summary>
    public static float cursorCooldown = 0.15f;

    //Die screen/fade screen
    public GameObject fadeImage;

    //Dialogue stuff
    public string currDialogueText;
	/// <summary>
	/// Set true by SetDialogueText and false when AnimateText's loop ends. Setting it false stops
	/// that loop the next time it resumes.
	/// </summary>
	public bool isTyping;
	/// <summary>
	/// Set by StopTypingText. Once true, AnimateText stops yielding, so the rest of the line is
	/// written in the same frame.
	/// </summary>
	private bool finishText;
	public float letterDelay = 0.015f;
	/// <summary>
	/// Per-line delay chosen by SetDialogueText; it is either letterDelay or a value embedded in
	/// the line.
	/// </summary>
	public float currLetterDelay = .01f;
	/// <summary>
	/// Scales the pause after punctuation; with the default delay, 0.015 × 25 gives about 0.375
	/// seconds.
	/// </summary>
	public float periodDelayMultiplier = 25f;
	/// <summary>
	/// Wrap width in characters, counting spaces, used by AnimateText to decide when a word moves
	/// to a new line.
	/// </summary>
	public int maxCharsPerLine = 28;
	/// <summary>
	/// Sprite that stands for "no accessory". SetPortraitAccessory draws it fully transparent
	/// instead of disabling the Image.
	/// </summary>
	public Sprite blankPortraitAccessory;

    //Cursor
    public Image cursor1;
    public Image cursor2;
    public Image cursor3;
    public Image cursor4;
    public Image cursor5;
    /// <summary>
    /// Menu entry under the keyboard/controller cursor, kept between 1 and 5; Select maps 1 to
    /// resume, 2 checkpoint, 3 options, 4 restart and 5 quit.
    /// </summary>
    private int curCursorNum = 1;
    /// <summary>
    /// Time.time before which MoveCursor ignores further steps.
    /// </summary>
    private float cursorTimeStamp;
    private bool usingMouse;
    private bool usingKeyboard;
    
  void Awake() {
        // The player is looked up first because ShowMenu on the next line sends it the Paused
        // message.
        player = GameObject.FindGameObjectWithTag("Player");
        // ShowMenu uses only inspector-assigned fields and the player, so it can run before the
        // name lookup below. It also hides the pause modal and menu cursors at start.
        ShowMenu(false);

		// Because the controller buttons are hard to find
		Image[] images = this.gameObject.GetComponentsInChildren<Image>();
		foreach (Image image in images) {
			if (image.name == "(Keyboard) Fire Background") {
                this.keyboardFireBackground = image;
                this.keyboardFireBackground.enabled = false;
			}
            else if (image.name == "(Keyboard) Number Key 1")
            {
                this.keyboardNumberOneKey = image;
                this.keyboardNumberOneKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Fire")
            {
                this.keyboardFire = image;
                this.keyboardFire.enabled = false;
            }
            else if (image.name == "(Keyboard) Water Background")
            {
                this.keyboardWaterBackground = image;
                this.keyboardWaterBackground.enabled = false;
            }
            else if (image.name == "(Keyboard) Number Key 2")
            {
                this.keyboardNumberTwoKey = image;
                this.keyboardNumberTwoKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Water")
            {
                this.keyboardWater = image;
                this.keyboardWater.enabled = false;
            }
            else if (image.name == "(Keyboard) Earth Background")
            {
                this.keyboardEarthBackground = image;
                this.keyboardEarthBackground.enabled = false;
            }
            else if (image.name == "(Keyboard) Number Key 3")
            {
                this.keyboardNumberThreeKey = image;
                this.keyboardNumberThreeKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Earth")
            {
                this.keyboardEarth = image;
                this.keyboardEarth.enabled = false;
            }
            else if (image.name == "(Keyboard) Air Background")
            {
                this.keyboardAirBackground = image;
                this.keyboardAirBackground.enabled = false;
            }
            else if (image.name == "(Keyboard) Number Key 4")
            {
                this.keyboardNumberFourKey = image;
                this.keyboardNumberFourKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Air")
            {
                this.keyboardAir = image;
                this.keyboardAir.enabled = false;
            }
            else if (image.name == "(Keyboard) Ice Background")
            {
                this.keyboardIceBackground = image;
                this.keyboardIceBackground.enabled = false;
            }
            else if (image.name == "(Keyboard) Number Key 5")
            {
                this.keyboardNumberFiveKey = image;
                this.keyboardNumberFiveKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Ice")
            {
                this.keyboardIce = image;
                this.keyboardIce.enabled = false;
            }
            else if (image.name == "(Keyboard) Lightning Background")
            {
                this.keyboardLightningBackground = image;
                this.keyboardLightningBackground.enabled = false;
            }
            else if (image.name == "(Keyboard) Number Key 6")
            {
                this.keyboardNumberSixKey = image;
                this.keyboardNumberSixKey.enabled = false;
            }
            else if (image.name == "(Keyboard) Lightning")
            {
                this.keyboardLightning = image;
                this.keyboardLightning.enabled = false;
            }
            else if (image.name == "(Controller) Fire Background")
            {
                this.controllerFireBackground = image;
                this.controllerFireBackground.enabled = false;
            }
            else if (image.name == "(Controller) Water Background")
            {
                this.controllerWaterBackground = image;
                this.controllerWaterBackground.enabled = false;
            }
            else if (image.name == "(Controller) Earth Background")
            {
                this.controllerEarthBackground = image;
                this.controllerEarthBackground.enabled = false;
            }
            else if (image.name == "(Controller) Air Background")
            {
                this.controllerAirBackground = image;
                this.controllerAirBackground.enabled = false;
            }
            else if (image.name == "(Controller) Fire")
            {
                // The controller icons, wheel and bumpers start enabled here, but the
                // ShowSpellsUI(false) call at the end of Awake disables them again.
                this.controllerFire = image;
                this.controllerFire.enabled = true;
            }
            else if (image.name == "(Controller) Water")
            {
                this.controllerWater = image;
                this.controllerWater.enabled = true;
            }
            else if (image.name == "(Controller) Earth")
            {
                this.controllerEarth = image;
                this.controllerEarth.enabled = true;
            }
            else if (image.name == "(Controller) Air")
            {
                this.controllerAir = image;
                this.controllerAir.enabled = true;
            }
            else if (image.name == "Spell Wheel")
            {
                this.controllerSpellWheel = image;
                this.controllerSpellWheel.enabled = true;
            }
            else if (image.name == "(Controller) Lightning Background")
            {
                this.controllerLightningBackground = image;
                this.controllerLightningBackground.enabled = false;
            }
            else if (image.name == "(Controller) Right Bumper")
            {
                this.controllerRightBumper = image;
                this.controllerRightBumper.enabled = true;
            }
            else if (image.name == "(Controller) Lightning")
            {
                this.controllerLightning = image;
                this.controllerLightning.enabled = true;
            }
            else if (image.name == "(Controller) Ice Background")
            {
                this.controllerIceBackground = image;
                this.controllerIceBackground.enabled = false;
            }
            else if (image.name == "(Controller) Left Bumper")
            {
                this.controllerLeftBumper = image;
                this.controllerLeftBumper.enabled = true;
            }
            else if (image.name == "(Controller) Ice")
            {
                this.controllerIce = image;
                this.controllerIce.enabled = true;
            }
            else if (image.name == "(Cursor) Wand Inactive")
            {
                // With no flags set, ChangeState picks this icon, so it is the one icon left on
                // after setup.
                this.cursorWandInactive = image;
                this.cursorWandInactive.enabled = true;
            }
            else if (image.name == "(Cursor) Interact") {
				this.cursorInteract = image;
				this.cursorInteract.enabled = false;
            }
            else if (image.name == "(Cursor) Wand Active")
            {
                this.cursorWandActive = image;
                this.cursorWandActive.enabled = false;
            }
            else if (image.name == "(Cursor) Talk") {
				this.cursorTalk = image;
				this.cursorTalk.enabled = false;
			}
			else if (image.name == "(Cursor) E") {
				this.cursorE = image;
				this.cursorE.enabled = false;
			}
			else if (image.name == "(Cursor) X") {
				this.cursorX = image;
				this.cursorX.enabled = false;
			}
			else if (image.name == "(Cursor) Grabbing") {
				this.cursorGrabbing = image;
				this.cursorGrabbing.enabled = false;
			}
			else if (image.name == "Memo Background") {
                this.memoBackground = image;
                this.memoBackground.enabled = false;
			}
			else if (image.name == "(Controller) More Text") {
				this.controllerMoreText = image;
				this.controllerMoreText.enabled = false;
			}
			else if (image.name == "(Keyboard) More Text") {
				this.keyboardMoreText = image;
				this.keyboardMoreText.enabled = false;
			}
			else if (image.name == "Text Bubble") {
				this.textBubble = image;
				this.textBubble.enabled = false;
			}
			else if (image.name == "(Keyboard) More Text Dialogue") {
				this.keyboardMoreTextDialogue = image;
				this.keyboardMoreTextDialogue.enabled = false;
			}
			else if (image.name == "(Controller) More Text Dialogue") {
				this.controllerMoreTextDialogue = image;
				this.controllerMoreTextDialogue.enabled = false;
			}
			else if (image.name == "Checkpoint Background") {
                this.checkpointBackground = image;
                this.checkpointBackground.enabled = false;
			}
			else if (image.name == "Portrait") {
				this.portrait = image;
				this.portrait.enabled = false;
			}
			else if (image.name == "Portrait Border") {
				this.portraitBorder = image;
				this.portraitBorder.enabled = false;
			}
			else if (image.name == "Portrait Accessory") {
				this.portraitAccessory = image;
				this.portraitAccessory.enabled = false;
			}
		}

		// To access memo texts
		Text[] texts = this.gameObject.GetComponentsInChildren<Text>();
		foreach (Text text in texts) {
			if (text.name == "Memo Text 1") {
                this.memoText1 = text;
				this.memoText1.enabled = false;
			}
			else if (text.name == "Memo Text 2") {
                this.memoText2 = text;
                this.memoText2.enabled = false;
			}
			else if (text.name == "Memo Text 3") {
                this.memoText3 = text;
                this.memoText3.enabled = false;
			}
			else if (text.name == "Memo Text 4") {
                this.memoText4 = text;
                this.memoText4.enabled = false;
			}
			else if (text.name == "Memo Text 5 - Controller") {
                this.memoText5Controller = text;
                this.memoText5Controller.enabled = false;
			}
			else if (text.name == "Memo Text 5 - Keyboard") {
                this.memoText5Keyboard = text;
                this.memoText5Keyboard.enabled = false;
			}
			else if (text.name == "Memo Text 6") {
                this.memoText6 = text;
                this.memoText6.enabled = false;
			}
			else if (text.name == "Coins (Temp)") {
				this.coins = text;
				// The counter text starts at zero and stays hidden until SetCoins first runs.
				this.coins.text = "0";
				this.coins.enabled = false;
			}
			else if (text.name == "Dialogue Textbox") {
				this.dialogueTextbox = text;
				this.dialogueTextbox.enabled = false;
			}
			else if (text.name == "Checkpoint Text") {
				this.checkpointText = text;
				this.checkpointText.enabled = false;
			}
		}

        // Hides the whole spell panel, overriding the enabled flags set in the loop, and leaves
        // spellUIActive false until ShowSpellsUI(true) is called.
        ShowSpellsUI(false);
	}

	// to show amt of coins collected
	void SetCoins(int numCoins) {
		// The counter is revealed on the first call, so a level without coins never shows it.
		if (!this.coins.enabled) {
			this.coins.enabled = true;
		}
		this.coins.text = numCoins.ToString();
	}

	void ShowCheckpoint() {
		this.checkpointText.enabled = true;
		this.checkpointBackground.enabled = true;
		// Hides both parts after four seconds. A second call within that time starts another
		// timer, but the first timer still hides the banner early; calls at t=0 and t=3 both end
		// at t=4.
		StartCoroutine(DisplayFor(4f, new Image[]{this.checkpointBackground}, new Text[]{this.checkpointText}));
	}

	/// <summary>
	/// Enables exactly one of five cursor icons by priority: grabbing, then interaction, then
	/// dialogue, then the wand in its active or inactive form. For example, interaction and
	/// dialogue both available shows the interact icon. A prompt appears only for the first three
	/// cases.
	/// </summary>
	void ChangeState() {
		if (!spellGroupInCenter)
        {
            cursorGrabbing.enabled = grabbing;
            cursorInteract.enabled = !grabbing && interactionAvailable;
            cursorTalk.enabled = !grabbing && !interactionAvailable && dialogueAvailable;
            cursorWandActive.enabled = !grabbing && !interactionAvailable && !dialogueAvailable && spellSelected;
            cursorWandInactive.enabled = !grabbing && !interactionAvailable && !dialogueAvailable && !spellSelected;

            if (grabbing || interactionAvailable || dialogueAvailable) {
                // The prompt matches the input mode: X art for a controller, E art for the
                // keyboard.
                if (usingController) {
                    cursorX.enabled = true;
                    cursorE.enabled = false;
                }
                else {
                    cursorE.enabled = true;
                    cursorX.enabled = false;
                }
            }
            else {
                cursorE.enabled = false;
                cursorX.enabled = false;
            }
		}

		else {
			// While the spell wheel sits in the centre, no cursor icon or prompt is drawn.
			cursorGrabbing.enabled = false;
            cursorInteract.enabled = false;
            cursorTalk.enabled = false;
            cursorWandActive.enabled = false;
            cursorWandInactive.enabled = false;
			cursorE.enabled = false;
			cursorX.enabled = false;
		}
	}

	void SetPortrait(Sprite newPortrait) {
		portrait.sprite = newPortrait;
	}

	void SetPortraitAccessory(Sprite newPortraitAccessory) {
        // Unity's == on objects compares identity, so only the same blank sprite asset makes the
        // accessory transparent.
        if (newPortraitAccessory == blankPortraitAccessory) {
            portraitAccessory.color = new Color(1f, 1f, 1f, 0f);
        }
        else {
            portraitAccessory.color = new Color(1f, 1f, 1f, 1f);
        }
        portraitAccessory.sprite = newPortraitAccessory;
    }

    /// <summary>
    /// Each of these four setters stores one flag and reruns ChangeState, so the cursor always
    /// reflects the latest combination.
    /// </summary>
    void SetDialogueAvailable(bool availability)
    {
        dialogueAvailable = availability;
        ChangeState();
    }

    void SetSpellSelected(bool selected) {
        spellSelected = selected;
		ChangeState();
    }

    void SetInteractionAvailable(bool availability) {
        interactionAvailable = availability;
        ChangeState();
    }

    void SetGrabbing(bool isGrabbing) {
        grabbing = isGrabbing;
        ChangeState();
    }

    /// <summary>
    /// Opens or closes the dialogue box, portrait and prompt together, and tells the player and its
    /// sound controller. While grabbing, neither prompt image is changed, so both keep their
    /// previous state.
    /// </summary>
    public void ShowDialogue(bool display, float voicePitch = 1f) {
		if (usingController && !grabbing) {
			this.controllerMoreTextDialogue.enabled = display;
			this.keyboardMoreTextDialogue.enabled = false;
		}
		else if (!grabbing) {
			this.keyboardMoreTextDialogue.enabled = display;
			this.controllerMoreTextDialogue.enabled = false;
		}
		this.dialogueTextbox.enabled = display;
		this.textBubble.enabled = display;
		this.portrait.enabled = display;
		this.portraitBorder.enabled = display;
		this.portraitAccessory.enabled = display;
		if (!display) {
			// Resets the accessory on close so the next speaker does not inherit the previous one.
			SetPortraitAccessory(blankPortraitAccessory);
		}

        player.SendMessage("InDialogue", display);
		// GetComponent returns null if the player has no PlayerSoundController, and this call
		// would then throw.
		player.GetComponent<PlayerSoundController>().PlayNPCTalking(display, voicePitch);
	}

	/// <summary>
	/// Accepts three line formats. "|0.05|Hello" splits into "", "0.05", "Hello", so the delay
	/// becomes 0.05 and the text is Hello. "&lt;sigh&gt;" loses its first and last characters and
	/// is typed in italics. Any other line is typed in normal style with letterDelay.
	/// </summary>
	public void SetDialogueText(string newText) {
		string realText = newText;
		float realDelay = letterDelay;
		if (newText.Length > 0) {
			if (newText[0] == '|') {
				string[] splitText = newText.Split('|');
				dialogueTextbox.fontStyle = FontStyle.Normal;
				// With a piece count other than three, the last piece is the text and the default
				// delay is kept; "|Hi" gives Hi and "|a|b|c" gives c.
				if (splitText.Length == 3) {
					// InvariantCulture makes "0.05" parse the same on any locale. A failed parse
					// leaves realDelay at 0, so it is restored here.
					if (!float.TryParse(splitText[1], NumberStyles.Float, CultureInfo.InvariantCulture, out realDelay)) {
						realDelay = letterDelay;
					}
					realText = splitText[2];
				}
				else {
					realText = splitText[splitText.Length - 1];
				}
			}
			else if (newText[0] == '<') {
				realText = newText.Substring(1, newText.Length - 2);
                dialogueTextbox.fontStyle = FontStyle.Italic;
			}
            else {
                dialogueTextbox.fontStyle = FontStyle.Normal; 
            }
		}
		// Stored before the coroutine starts, because AnimateText measures upcoming words from
		// this field rather than from its argument.
		currDialogueText = realText;
		currLetterDelay = realDelay;
		isTyping = true;
		StartCoroutine(AnimateText(realText));
	}

    /// <summary>
    /// Appends one character per step to the textbox, waiting currLetterDelay after each, and wraps
    /// at word starts instead of mid-word. A line break is decided only at the first letter after
    /// one or more spaces, so the spaces stay at the end of the previous line.
    /// </summary>
    IEnumerator AnimateText(string strComplete)
    {
		int i = 0;
		dialogueTextbox.text = string.Empty;
		bool prevCharWasSpace = false;
		bool insertNewline = false;
		int currLineLength = 0;
		finishText = false;
		while (i < strComplete.Length && isTyping)
        {
			char nextLetter = strComplete[i++];
			if (nextLetter == ' ') {
				prevCharWasSpace = true;
				currLineLength++;
			}
			else {
				// Example with maxCharsPerLine 28: if 25 characters are on the line and the next
				// word is "today" (5), then 25 + 5 = 30 > 28, so a newline is written first; if 20
				// are on the line, the word fits and its first letter is counted.
				if (prevCharWasSpace) { //beginning of new word
					//determine length of next word; if it will fit don't do anything, else add a new line character
					int lengthOfWord = GetNextWord(currDialogueText, i - 1).Length;
					if (currLineLength + lengthOfWord > maxCharsPerLine) {
						insertNewline = true;
					} else {
						currLineLength++;
					}
				} else {
					currLineLength++;
				}
				prevCharWasSpace = false;
			}

			if (insertNewline) {
				dialogueTextbox.text += '\n';
				// Steps back so the letter that triggered the break is read again on the next
				// pass. prevCharWasSpace is now false, so it is counted as the first character of
				// the new line.
				i--;
				insertNewline = false;
				currLineLength = 0;
			}
            else {
				dialogueTextbox.text += nextLetter;
			}
			// Once StopTypingText has run, no waits are yielded and the loop finishes within the
			// current frame, keeping the same wrapping.
			if (!finishText) {
				// The long pause applies only when another character follows and that character is
				// not ? or !. So "?!" pauses once after the !, each dot of "..." pauses, and the
				// final character of the line gets the short delay.
				if ((nextLetter == '.' || nextLetter == '!' || nextLetter == '?' ||
					nextLetter == ',' || nextLetter == ';' || nextLetter == ':') &&
					i < strComplete.Length && strComplete[i] != '?' && strComplete[i] != '!') {
					yield return new WaitForSeconds(currLetterDelay * periodDelayMultiplier);
				} else {
					yield return new WaitForSeconds(currLetterDelay);
				}
			}
		}
		// Callers can poll isTyping to learn that the whole line is on screen.
		isTyping = false;
    }

	//returns next word, including puntation if present, after startIndex.
	private string GetNextWord(string fullText, int startIndex) {
		string result = string.Empty;
		int i = startIndex;
		char curr = fullText[i];
		while (curr != ' ' && i + 1 < fullText.Length) {
			result += curr;
			curr = fullText[++i];
		}
		// When the loop stops at the end of the string, the last character has been read into curr
		// but not yet added, so it is added here unless it is a space.
		if (curr != ' ') {
			result += curr;
		}
		return result;
	}

	/// <summary>
	/// Only skips the remaining waits; AnimateText still clears isTyping when its loop ends.
	/// </summary>
	public void StopTypingText() {
		finishText = true;
	}

    /// <summary>
    /// Opening always starts at page 1 and closing resets the page to -1. The prompt art follows
    /// the input mode, and the player is told whether the memo is open.
    /// </summary>
    void ShowMemo(bool display)
    {
        this.memoBackground.enabled = display;
        memoText1.enabled = display;
        memoText2.enabled = false;
        memoText3.enabled = false;
        memoText4.enabled = false;
        memoText5Controller.enabled = false;
        memoText5Keyboard.enabled = false;
        memoText6.enabled = false;
        currentText = display ? 1 : -1;

		if (!usingController) {
			this.keyboardMoreText.enabled = display;
			this.controllerMoreText.enabled = false;
		}
		else {
			this.controllerMoreText.enabled = display;
			this.keyboardMoreText.enabled = false;
		}

        player.SendMessage("MemoOpen", display);
    }

    /// <summary>
    /// Advances through pages 1 to 6 and closes the memo after page 6. Page 5 has keyboard and
    /// controller versions, chosen by usingController at the moment page 4 is left. A closed memo
    /// (-1) ignores the call.
    /// </summary>
    void NextMemoText()
    {
        if (currentText == 6)
        {
            this.memoText6.enabled = false;
            ShowMemo(false);
        }
        else if (currentText == 5)
        {
            memoText5Controller.enabled = false;
            memoText5Keyboard.enabled = false;
            this.memoText6.enabled = true;
            currentText += 1;
        }
        else if (currentText == 4)
        {
            this.memoText4.enabled = false;
			if (usingController) {
            	memoText5Controller.enabled = true;
			}
			else {
				memoText5Keyboard.enabled = true;
			}
            currentText += 1;
        }
        else if (currentText == 3)
        {
            this.memoText3.enabled = false;
            this.memoText4.enabled = true;
            currentText += 1;
        }
        else if (currentText == 2)
        {
            this.memoText2.enabled = false;
            this.memoText3.enabled = true;
            currentText += 1;
        }
        else if (currentText == 1)
        {
            this.memoText1.enabled = false;
            this.memoText2.enabled = true;
            currentText += 1;
        }
    }

    /// <summary>
    /// After the delay it disables every given component, even if something re-enabled them in the
    /// meantime.
    /// </summary>
    IEnumerator DisplayFor(float seconds, Image[] images, Text[] texts)
    {
        yield return new WaitForSeconds(seconds);
        
        foreach (Image image in images)
        {
            image.enabled = false;
        }

		foreach (Text text in texts)
		{
			text.enabled = false;
		}
    }

    void ShowSpellsUI(bool display)
    {
        // Set before ShowControllerSpells runs, because that method takes its early return while
        // spellUIActive is false.
        this.spellUIActive = display;

		//Checks if displaying or not displaying
		if (display) {
			if (usingController) {
                ShowControllerSpells(true);
            }
            else {
                ShowControllerSpells(false);
            }
		}
		else {
			// Hiding the panel also clears both interaction prompts, not only the spell art.
			cursorE.enabled = false; 
			keyboardFireBackground.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardEarthBackground.enabled = false;
			keyboardAirBackground.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
            keyboardFire.enabled = false;
			keyboardWater.enabled = false;
			keyboardAir.enabled = false;
			keyboardEarth.enabled = false;
			keyboardIce.enabled = false;
			keyboardLightning.enabled = false;
			keyboardNumberOneKey.enabled = false;
			keyboardNumberOneKey.enabled = false;
			keyboardNumberTwoKey.enabled = false;
			keyboardNumberThreeKey.enabled = false;
			keyboardNumberFourKey.enabled = false;
			keyboardNumberFiveKey.enabled = false;
			keyboardNumberSixKey.enabled = false;
			cursorX.enabled = false;
			controllerSpellWheel.enabled = false;
			controllerFireBackground.enabled = false;
			controllerWaterBackground.enabled = false;
			controllerEarthBackground.enabled = false;
			controllerAirBackground.enabled = false;
			controllerIceBackground.enabled = false;
			controllerLightningBackground.enabled = false;
			controllerAir.enabled = false;
			controllerEarth.enabled = false;
			controllerFire.enabled = false;
			controllerWater.enabled = false;
			controllerIce.enabled = false;
			controllerLightning.enabled = false;
			controllerLeftBumper.enabled = false;
			controllerRightBumper.enabled = false;
		} 
	}

    /// <summary>
    /// Switches the spell panel between keyboard and controller art. While the panel is hidden, it
    /// only records the mode and swaps an E/X prompt that is already showing. While the panel is
    /// shown, it moves the current highlight into the new mode's art and then swaps the icon sets.
    /// </summary>
    void ShowControllerSpells(bool display) {
		// Between Screens
		if (!this.spellUIActive) {
			this.usingController = display;
			if (cursorE.enabled || cursorX.enabled) {
				if (usingController)
				{
					cursorX.enabled = true;
					cursorE.enabled = false;
				}
				else
				{
					cursorE.enabled = true;
					cursorX.enabled = false;
				}
			}
			return;
		}

		//Checks if displaying controller spells or keyboard spells
		if (display) {
			// usingController is updated before the *Active calls so they light the background in
			// the new mode. For example, a highlighted keyboard Water becomes controller Water.
			this.usingController = true;
			// Each check reads both modes' backgrounds because the highlight is still in the old
			// mode's art at this point.
			if (keyboardFireBackground.enabled || controllerFireBackground.enabled)
			{
				FireActive(true);
			}
			if (keyboardWaterBackground.enabled || controllerWaterBackground.enabled)
			{
				WaterActive(true);
			}
			if (keyboardEarthBackground.enabled || controllerEarthBackground.enabled)
			{
				EarthActive(true);
			}
			if (keyboardAirBackground.enabled || controllerAirBackground.enabled)
			{
				AirActive(true);
			}
			if (keyboardIceBackground.enabled || controllerIceBackground.enabled)
			{
				IceActive(true);
			}
			if (keyboardLightningBackground.enabled || controllerLightningBackground.enabled)
			{
				LightningActive(true);
			}
			if (cursorE.enabled || cursorX.enabled)
			{
				cursorX.enabled = true;
				cursorE.enabled = false;
			}
			// The old mode's art is hidden only after the checks above have read its highlight
			// flags.
			keyboardFire.enabled = false;
			keyboardFireBackground.enabled = false;
			keyboardWater.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardAir.enabled = false;
			keyboardAirBackground.enabled = false;
			keyboardEarth.enabled = false;
			keyboardEarthBackground.enabled = false;
			keyboardIce.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardLightning.enabled = false;
			keyboardLightningBackground.enabled = false;
			keyboardNumberOneKey.enabled = false;
			keyboardNumberOneKey.enabled = false;
			keyboardNumberTwoKey.enabled = false;
			keyboardNumberThreeKey.enabled = false;
			keyboardNumberFourKey.enabled = false;
			keyboardNumberFiveKey.enabled = false;
			keyboardNumberSixKey.enabled = false;
			controllerSpellWheel.enabled = true;
			controllerAir.enabled = true;
			controllerEarth.enabled = true;
			controllerFire.enabled = true;
			controllerWater.enabled = true;
			controllerIce.enabled = true;
			controllerLightning.enabled = true;
			controllerLeftBumper.enabled = true;
			controllerRightBumper.enabled = true;
		} 
		else {
			// Mirror of the branch above: the controller highlight is moved into keyboard art,
			// then the controller set is hidden and the keyboard set with its number keys is
			// shown.
			this.usingController = false;
			if (keyboardFireBackground.enabled || controllerFireBackground.enabled)
			{
				FireActive(true);
			}
			if (keyboardWaterBackground.enabled || controllerWaterBackground.enabled)
			{
				WaterActive(true);
			}
			if (keyboardEarthBackground.enabled || controllerEarthBackground.enabled)
			{
				EarthActive(true);
			}
			if (keyboardAirBackground.enabled || controllerAirBackground.enabled)
			{
				AirActive(true);
			}
			if (keyboardIceBackground.enabled || controllerIceBackground.enabled)
			{
				IceActive(true);
			}
			if (keyboardLightningBackground.enabled || controllerLightningBackground.enabled)
			{
				LightningActive(true);
			}
			if (cursorE.enabled || cursorX.enabled)
			{
				cursorE.enabled = true;
				cursorX.enabled = false;
			}
			controllerFire.enabled = false;
			controllerFireBackground.enabled = false;
			controllerWater.enabled = false;
			controllerWaterBackground.enabled = false;
			controllerAir.enabled = false;
			controllerAirBackground.enabled = false;
			controllerEarth.enabled = false;
			controllerEarthBackground.enabled = false;
			controllerIce.enabled = false;
			controllerIceBackground.enabled = false;
			controllerLightning.enabled = false;
			controllerLightningBackground.enabled = false;
			controllerLeftBumper.enabled = false;
			controllerRightBumper.enabled = false;
			controllerSpellWheel.enabled = false;
			keyboardAir.enabled = true;
			keyboardEarth.enabled = true;
			keyboardFire.enabled = true;
			keyboardWater.enabled = true;
			keyboardIce.enabled = true;
			keyboardLightning.enabled = true;
			keyboardNumberOneKey.enabled = true;
			keyboardNumberTwoKey.enabled = true;
			keyboardNumberThreeKey.enabled = true;
			keyboardNumberFourKey.enabled = true;
			keyboardNumberFiveKey.enabled = true;
			keyboardNumberSixKey.enabled = true;
		}
	}

	// Moves back and forth using boolean
	void TransposeControllerSpellsToCenter() {
        Debug.Log("to center, variable is: " + spellGroupInCenter);
        if (!spellGroupInCenter)
        {
			// save original position and scale
			spellGroupCornerPosition = controllerSpellsGroup.localPosition;
            spellGroupOriginalScale = controllerSpellsGroup.localScale;

			// Make the spell wheel move to the center
			controllerRightBumper.enabled = false;
			controllerLeftBumper.enabled = false;
			controllerSpellsGroup.localScale = spellGroupCenterScaling * controllerSpellsGroup.localScale;
			controllerSpellsGroup.localPosition = new Vector3(0, -20, 0);
			spellGroupInCenter = true;
			ChangeState();
		}
    }

    // Moves back and forth using boolean
    void TransposeControllerSpellsToCorner() {
        Debug.Log("to corner, variable is: " + spellGroupInCenter);
        if (spellGroupInCenter)
        {
            if (controllerFireBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.FIRE);
            }
            else if (controllerWaterBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.WATER);
            }
            else if (controllerEarthBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.EARTH);
            }
            else if (controllerAirBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.AIR);
            }
            else if (controllerIceBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.ICE);
            }
            else if (controllerLightningBackground.enabled)
            {
                player.SendMessage("ChangeSpell", SpellType.LIGHTNING);
            }
            else
            {
                player.SendMessage("ChangeSpell", SpellType.NONE);
            }

			controllerSpellsGroup.localPosition = spellGroupCornerPosition;
			controllerSpellsGroup.localScale = spellGroupOriginalScale;
			controllerRightBumper.enabled = true;
			controllerLeftBumper.enabled = true;
			spellGroupInCenter = false;
			ChangeState();
		}
    }

    /// <summary>
    /// Maps the stick direction to one of six 51-degree sectors starting 25.5 degrees from straight
    /// up. After the shift, up is 0, left is 90, down is 180 and right is 270. Lightning covers
    /// (25.5, 76.5], Ice up to 127.5, Air up to 178.5, Earth up to 229.5, Water up to 280.5 and
    /// Fire up to 331.5.
    /// </summary>
    void UpdateSpellWheelSelected(Vector2 input) {
        //Calculates angle of right stick, adjusted to be between [0, 360)
        float adjustedAngle = Mathf.Atan2(input.y, input.x) * 180.0f / Mathf.PI % 360;
        Debug.Log("Angle is " + adjustedAngle + " and the vector is " + input);

        //Shifts angle clockwise 90 degrees
        adjustedAngle -= 90;
        if (adjustedAngle < 0) {
            adjustedAngle += 360;
        }

        float angleIncrement = 51;
        float nextAngleIncrement = angleIncrement / 2;

        // A centred stick (both axes under 0.01) clears every highlight: turning Fire on and then
        // off leaves all six backgrounds off and spellSelected false.
        if (Mathf.Abs(input.y) < 0.01f && Mathf.Abs(input.x) < 0.01f) {
            FireActive(true);
            FireActive(false);
        }
        else if (adjustedAngle > nextAngleIncrement && adjustedAngle <= nextAngleIncrement + (angleIncrement * 1)) {
            LightningActive(true);
        }
        else if (adjustedAngle > nextAngleIncrement + (angleIncrement * 1) && adjustedAngle <= nextAngleIncrement + (angleIncrement * 2)) {
            IceActive(true);
        }
        else if (adjustedAngle > nextAngleIncrement + (angleIncrement * 2) && adjustedAngle <= nextAngleIncrement + (angleIncrement * 3)) {
            AirActive(true);
        }
        else if (adjustedAngle > nextAngleIncrement + (angleIncrement * 3) && adjustedAngle <= nextAngleIncrement + (angleIncrement * 4)) {
            EarthActive(true);
        }
        else if (adjustedAngle > nextAngleIncrement + (angleIncrement * 4) && adjustedAngle <= nextAngleIncrement + (angleIncrement * 5)) {
            WaterActive(true);
        }
        else if (adjustedAngle > nextAngleIncrement + (angleIncrement * 5) && adjustedAngle <= nextAngleIncrement + (angleIncrement * 6)) {
            FireActive(true);
        }
        else {
            FireActive(true);
            FireActive(false);
        }
    }

    /// <summary>
    /// Works like a radio button: it sets the Fire background in the current mode, turns the other
    /// five off and updates spellSelected, which refreshes the cursor. With false, all six are left
    /// off. Calls are ignored while the panel is hidden.
    /// </summary>
    void FireActive(bool active)
    {
		if (!spellUIActive) {
			return;
		}


		if (usingController) {
            controllerFireBackground.enabled = active;
            SetSpellSelected(active);
            controllerWaterBackground.enabled = false;
            controllerEarthBackground.enabled = false;
            controllerAirBackground.enabled = false;
            controllerIceBackground.enabled = false;
			controllerLightningBackground.enabled = false;
		}
		else {
            keyboardFireBackground.enabled = active;
            SetSpellSelected(active);
            keyboardWaterBackground.enabled = false;
            keyboardEarthBackground.enabled = false;
            keyboardAirBackground.enabled = false;
            keyboardIceBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
		}
    }

	/// <summary>
	/// Same radio-button pattern as FireActive, for the Water background.
	/// </summary>
	void WaterActive(bool active)
    {
		if (!spellUIActive)
        {
			return;
		}
		if (usingController)
        {
			controllerWaterBackground.enabled = active;
            SetSpellSelected(active);
			controllerFireBackground.enabled = false;
			controllerEarthBackground.enabled = false;
			controllerAirBackground.enabled = false;
			controllerIceBackground.enabled = false;
			controllerLightningBackground.enabled = false;
		}
		else {
			keyboardWaterBackground.enabled = active;
            SetSpellSelected(active);
            keyboardFireBackground.enabled = false;
			keyboardEarthBackground.enabled = false;
			keyboardAirBackground.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
		}
    }

	/// <summary>
	/// Same radio-button pattern as FireActive, for the Earth background.
	/// </summary>
	void EarthActive(bool active)
    {
		if (!spellUIActive) {
			return;
		}

		if (usingController) {
			controllerEarthBackground.enabled = active;
            SetSpellSelected(active);
            controllerFireBackground.enabled = false;
			controllerWaterBackground.enabled = false;
			controllerAirBackground.enabled = false;
			controllerIceBackground.enabled = false;
			controllerLightningBackground.enabled = false;
		}
		else {
			keyboardEarthBackground.enabled = active;
            SetSpellSelected(active);
            keyboardFireBackground.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardAirBackground.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
		}
    }

	/// <summary>
	/// Same radio-button pattern as FireActive, for the Air background.
	/// </summary>
	void AirActive(bool active)
    {
		if (!spellUIActive) {
			return;
		}
		if (usingController) {
            controllerAirBackground.enabled = active;
            SetSpellSelected(active);
            controllerEarthBackground.enabled = false;
            controllerWaterBackground.enabled = false;
            controllerFireBackground.enabled = false;
            controllerIceBackground.enabled = false;
			controllerLightningBackground.enabled = false;
		}
		else {
			keyboardAirBackground.enabled = active;
            SetSpellSelected(active);
            keyboardEarthBackground.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardFireBackground.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
		}
    }

	/// <summary>
	/// Same radio-button pattern as FireActive, for the Ice background.
	/// </summary>
	void IceActive(bool active)
    {
		if (!spellUIActive) {
			return;
		}
		if (usingController) {
			controllerIceBackground.enabled = active;
            SetSpellSelected(active);
            controllerEarthBackground.enabled = false;
            controllerWaterBackground.enabled = false;
            controllerFireBackground.enabled = false;
            controllerAirBackground.enabled = false;
            controllerLightningBackground.enabled = false;
		}
		else {
			keyboardIceBackground.enabled = active;
            SetSpellSelected(active);
            keyboardEarthBackground.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardFireBackground.enabled = false;
			keyboardAirBackground.enabled = false;
			keyboardLightningBackground.enabled = false;
		}
    }

	/// <summary>
	/// Same radio-button pattern as FireActive, for the Lightning background.
	/// </summary>
	void LightningActive(bool active)
    {
		if (!spellUIActive) {
			return;
		}
		if (usingController) {
            controllerLightningBackground.enabled = active;
            SetSpellSelected(active);
            controllerEarthBackground.enabled = false;
            controllerWaterBackground.enabled = false;
            controllerFireBackground.enabled = false;
            controllerAirBackground.enabled = false;
            controllerIceBackground.enabled = false;
		}
		else {
			keyboardLightningBackground.enabled = active;
            SetSpellSelected(active);
            keyboardEarthBackground.enabled = false;
			keyboardWaterBackground.enabled = false;
			keyboardFireBackground.enabled = false;
			keyboardIceBackground.enabled = false;
			keyboardAirBackground.enabled = false;
		}
    }

    /// <summary>
    /// Opens or closes the pause screen. It toggles every active Text and Image under the pause
    /// modal, including the modal's own Text, and tells the player to stop or resume. On opening,
    /// the controls page is shown instead of options. ChangeInput then shows the right menu cursor,
    /// or hides all of them on close.
    /// </summary>
    public void ShowMenu(bool display) {
        //Show or hide modals
        paused = display;
        foreach (Text text in pauseModal.GetComponentsInChildren<Text>())
        {
            text.enabled = display;
        }
        foreach (Image image in pauseModal.GetComponentsInChildren<Image>())
        {
            image.enabled = display;
        }
        backgroundColor.enabled = display;

        //Stop player movement
        player.SendMessage("Paused", display);

        //Reset options when re-opened
        if (display)
            ShowOptions(false);

        ChangeInput();
    }

    /// <summary>
    /// Options and controls are mutually exclusive: showing one hides the other, and controlsOpen
    /// records which is visible.
    /// </summary>
    public void ShowOptions(bool display)
    {
        controlsOpen = !display;
        ShowControls(!display);
        foreach (Text text in optionsModal.GetComponentsInChildren<Text>())
        {
            text.enabled = display;
        }
        foreach (Image image in optionsModal.GetComponentsInChildren<Image>())
        {
            image.enabled = display;
        }
    }

    public void ShowControls(bool display)
    {
        foreach (Text text in controlsModal.GetComponentsInChildren<Text>())
        {
            text.enabled = display;
        }
        foreach (Image image in controlsModal.GetComponentsInChildren<Image>())
        {
            image.enabled = display;
        }
    }

    /// <summary>
    /// Only one input branch runs per frame, checked in order, so mouse motion wins over keys
    /// pressed in the same frame. Keys and buttons fire once per press through GetKeyDown. A stick
    /// or D-pad held past 0.4 repeats every frame, limited by cursorCooldown.
    /// </summary>
    void Update()
    {
        if (paused) {
            // Subtracting (-15, 15, 0) places the pointer image 15 pixels right of and 15 pixels
            // below the mouse, since screen y grows upward.
            this.cursorMouse.transform.position = Input.mousePosition - new Vector3(-15, 15, 0);
            if (CrossPlatformInputManager.GetAxis("Mouse X") != 0 || CrossPlatformInputManager.GetAxis("Mouse Y") != 0)
            {
                usingController = false;
                usingKeyboard = false;
                usingMouse = true;
				ChangeInput();
                this.cursorMouse.transform.position = Input.mousePosition - new Vector3(-15, 15, 0);
            }
            else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                usingController = false;
                usingKeyboard = true;
                usingMouse = false;
                MoveCursor(true);
				ChangeInput();
			}
            else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                usingController = false;
                usingKeyboard = true;
                usingMouse = false;
                MoveCursor(false);
				ChangeInput();
			}
            else if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                usingController = false;
                usingKeyboard = true;
                usingMouse = false;
                Select();
				ChangeInput();
			}
            else if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton6))
            {
                usingController = true;
                usingKeyboard = false;
                usingMouse = false;
                // Back only changes curCursorNum; the ChangeInput call that follows redraws the
                // arrow at its new entry.
                Back();
				ChangeInput();
			}
            else if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                usingController = true;
                usingKeyboard = false;
                usingMouse = false;
                Select();
				ChangeInput();
			}
            else if (CrossPlatformInputManager.GetAxis("Joystick Right Stick Y") > 0.4 ||
                CrossPlatformInputManager.GetAxis("Joystick Dpad Y") > 0.4) {
                usingController = true;
                usingKeyboard = false;
                usingMouse = false;
                MoveCursor(true);
				ChangeInput();
			}
            else if (CrossPlatformInputManager.GetAxis("Joystick Right Stick Y") < -0.4 ||
                CrossPlatformInputManager.GetAxis("Joystick Dpad Y") < -0.4) {
                usingController = true;
                usingKeyboard = false;
                usingMouse = false;
                MoveCursor(false);
				ChangeInput();
			}
        }
    } 

    //Turns off mouse if switching inputs
    private void ChangeInput()
    {
        cursorMouse.enabled = false; 
        cursor1.enabled = false;
        cursor2.enabled = false;
        cursor3.enabled = false;
        cursor4.enabled = false;
        cursor5.enabled = false;

        //If currently paused
        if (paused) {
            //Reactivate correct cursor if changed inputs
            if (usingMouse) {
                cursorMouse.enabled = true;
            }
            else if (usingKeyboard || usingController) {
                switch (curCursorNum) {
                    case 1:
                        cursor1.enabled = true;
                        break;
                    case 2:
                        cursor2.enabled = true;
                        break;
                    case 3:
                        cursor3.enabled = true;
                        break;
                    case 4:
                        cursor4.enabled = true;
                        break;
                    case 5:
                        cursor5.enabled = true;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    //Moves up down the menu
    private void MoveCursor(bool up)
    {
        if (Time.time > cursorTimeStamp) {
            cursor1.enabled = false;
            cursor2.enabled = false;
            cursor3.enabled = false;
            cursor4.enabled = false;
            cursor5.enabled = false;

            if (up && curCursorNum > 1) {
                curCursorNum -= 1;
            }
            else if (!up && curCursorNum < 5) {
                curCursorNum += 1;
            }

            switch (curCursorNum) {
                case 1:
                    cursor1.enabled = true;
                    break;
                case 2:
                    cursor2.enabled = true;
                    break;
                case 3:
                    cursor3.enabled = true;
                    break;
                case 4:
                    cursor4.enabled = true;
                    break;
                case 5:
                    cursor5.enabled = true;
                    break;
                default:
                    break; //This should never happen
            }
            cursorTimeStamp = Time.time + cursorCooldown;
        }
    }

    //Makes selection from pause menu
    private void Select()
    {
        // Entry 3 toggles between options and controls instead of only opening options.
        switch (curCursorNum)
        {
            //Return to game
            case 1:
                ShowMenu(false);
                break;
            //Return to last checkpoint
            case 2:
                LoadLastCheckpoint();
                break;
            //Go to Options
            case 3:
                if (controlsOpen) {
                    ShowOptions(true);
                }
                else {
                    ShowOptions(false);
                }
                break;
            //Restart level
            case 4:
                RestartLevel();
                break;
            //Quit game
            case 5:
                QuitGame();
                break;
            //This should never happen
            default:
                break;
        }
    }

    //Moves the cursor to quit, or quits if it is already there
    private void Back()
    {
        // The first press jumps to the quit entry and a second press quits, so a single press
        // cannot leave the game.
        if (curCursorNum == 5)
        {
            QuitGame();
        }
        else {
            curCursorNum = 5;
        }
    }

    public void RestartLevel() {
        // Closing the menu first sends the player Paused false before the scene reloads by its
        // build index.
        if (paused) {
            ShowMenu(false);
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void QuitGame() {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    //Dies, but not actually dying
    public void LoadLastCheckpoint()
    {
        // The player handles Die, and the menu is then closed so play resumes after the reset.
        player.SendMessage("Die");
        ShowMenu(false);
    }

    void ShowDeath()
    {
    }

    /// <summary>
    /// Tweens the fade image's alpha from its current value to 0 over one second after a
    /// half-second delay. iTween calls UpdateFadeAmount on this object with each value, so an
    /// interrupted fade continues from where it stopped.
    /// </summary>
    public void FadeFromBlack() {
        Hashtable fadeArgs = new Hashtable();
        fadeArgs.Add("from", fadeImage.GetComponent<Image>().color.a);
        fadeArgs.Add("to", 0f);
        fadeArgs.Add("time", 1f);
        fadeArgs.Add("delay", 0.5f);
        fadeArgs.Add("onupdate", "UpdateFadeAmount");
        iTween.ValueTo(gameObject, fadeArgs);
    }

    // loadNextLevel determines if we load the next level upon completing fade
    public void FadeToBlack(bool loadNextLevel, GameObject target) {
        Hashtable fadeArgs = new Hashtable();
        fadeArgs.Add("from", fadeImage.GetComponent<Image>().color.a);
        fadeArgs.Add("to", 1f);
        fadeArgs.Add("time", 1f);
        fadeArgs.Add("onupdate", "UpdateFadeAmount");
        if (loadNextLevel) {
            fadeArgs.Add("oncomplete", "LoadNextLevel");
            fadeArgs.Add("oncompletetarget", target);
        }
        iTween.ValueTo(gameObject, fadeArgs);
    }

    public void UpdateFadeAmount(float alpha) {
        // Color is a struct, so the copy is changed and assigned back; changing c alone would not
        // affect the image.
        Color c = fadeImage.GetComponent<Image>().color;
        c.a = alpha;
        fadeImage.GetComponent<Image>().color = c;
    }

    // Brings up pause when unfocussed
    void OnApplicationFocus(bool focus) {
        // Losing focus opens the pause menu. Regaining focus does nothing, so the menu stays open
        // until the player closes it.
        if (!focus)
        {
            ShowMenu(true);
        }
    }
}
