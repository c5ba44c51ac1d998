/*
 * Runs the closing cutscene. Awake reads the coin total saved for this scene, compares it to
 * coinEndingThreshold to choose the normal or alternative script, and starts typing the first
 * line. Each E or joystick press goes to Next, which either finishes the line being typed or
 * advances one step and shows the matching speaker portrait. After the last line, one press starts
 * the ending song and shows the end card, and the next press switches to scrolling credits, from
 * which Escape, E or joystick button 7 loads scene 0. SetDialogueText and the AnimateText
 * coroutine share isTyping and finishText, which lets a press skip the letter-by-letter delay.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalSceneController : MonoBehaviour
{
	public Image conferenceRoom;
	public Image endCard1;
	public Image endCard2;
	public Image blueBoss;
	public Image yellowBoss;
	public Image pinkBoss;
	public Image becky;
	public Image beckyCrying;
	public Image dialogueBubble;
	public Image moreTextX;
	public Image moreTextE;
	public Image screenFader;

	public Image ExitBackground;
	public Image endCardBackground;
	public Image endCardX;
	public Image endCardE;


	public Text ExitText;
	public Text dialogueTextbox;
	public Text creditsText;
	public Text endCardText;

	private bool usingController = false;
	private bool showingDialogue = false;
	private float interactTimeStamp = 0.0f;
	public static float interactCooldown = 0.1f;

	/// <summary>
	/// Speakers whose portraits SwitchCharacters can show; NONE hides every portrait.
	/// </summary>
	public enum CHARACTERS
	{
		NONE,
		BLUE_BOSS,
		YELLOW_BOSS,
		PINK_BOSS,
		BECKY,
		BECKY_CRYING
	}

	public string[] dialogueNormalEnding;
	/// <summary>
	/// Indexed by the same step as dialogueNormalEnding, so it must be at least as long; the
	/// alternative pair follows the same rule.
	/// </summary>
	public CHARACTERS[] whoIsTalkingNormalEnding;
	/// <summary>
	/// Credits scroll speed in units per second; Update multiplies it by Time.deltaTime.
	/// </summary>
	public float scrollAmount = 1.0f;

	public string[] dialogueAlternativeEnding;
	public CHARACTERS[] whoIsTalkingAlternativeEnding;

	private int currentStep = 0;
	private bool inEndCard = false;
	private bool inBoardRoom = true;
	private bool inCredits = false;

	private string currDialogueText;

	/// <summary>
	/// Default seconds per letter; SetDialogueText copies either this or a per-line override into
	/// currLetterDelay.
	/// </summary>
	public float letterDelay = 0.015f;
	public float currLetterDelay = 0.01f;
	/// <summary>
	/// A punctuation pause lasts this many letter delays, e.g. 0.015 * 25 = 0.375 s.
	/// </summary>
	public float periodDelayMultiplier = 25.0f;
	public bool isTyping = false;
	private bool finishText = false;

	public int coins = 0;
	/// <summary>
	/// When true, Awake keeps the inspector values of coins and useEndCard1 instead of reading
	/// saved progress.
	/// </summary>
	public bool debugOverrideEndingVariables = false;
	public bool useEndCard1 = true;
	public int maxCharsPerLine = 28;
	public int coinEndingThreshold = 5;

	public AudioClip endingSong;
	public AudioSource songSource;
	void Awake()
    {
		conferenceRoom.enabled = true;
		endCard1.enabled = false;
		endCard2.enabled = false;
		blueBoss.enabled = false;
		yellowBoss.enabled = false;
		pinkBoss.enabled = false;
		dialogueBubble.enabled = false;
		moreTextX.enabled = false;
		moreTextE.enabled = false;
		screenFader.enabled = false;
		dialogueTextbox.enabled = false;
		ExitBackground.enabled = false;
		ExitText.enabled = false;
		endCardText.enabled = false;
		endCardBackground.enabled = false;
		endCardE.enabled = false;
		endCardX.enabled = false;
		becky.enabled = false;
		beckyCrying.enabled = false;

		// Reapplies the saved master volume, defaulting to full.
		AudioListener.volume = PlayerPrefs.GetFloat ("volume", 1.0f);

		if (debugOverrideEndingVariables == false)
		{
			SetCoinsFromPrefs ();
			// Reaching the threshold selects the alternative ending: with a threshold of 5, 5
			// coins gives endCard2 and 4 coins gives endCard1.
			useEndCard1 = !CoinsOverThreshold ();
		}

		if (useEndCard1) {
			ShowDialogue (true);
			SetDialogueText (dialogueNormalEnding [currentStep]);
			SwitchCharacters (whoIsTalkingNormalEnding [currentStep]);
		} else {
			ShowDialogue (true);
			SetDialogueText (dialogueAlternativeEnding [currentStep]);
			SwitchCharacters (whoIsTalkingAlternativeEnding [currentStep]);
		}
    }

	private void SetCoinsFromPrefs()
	{
		// Reads the key that GameController.LoadNextLevel writes for the scene it loads, e.g.
		// "scene3Coins" at build index 3; with no saved value the inspector value stays.
		coins = PlayerPrefs.GetInt ("scene" + SceneManager.GetActiveScene().buildIndex + "Coins", coins);
	}

	private bool CoinsOverThreshold()
	{
		if(coins >= coinEndingThreshold)
		{
			return true;
		}

		return false;
	}

    // Update is called once per frame
	void Update()
	{
		if (inCredits == false) 
		{
			// When the input type changes, the shown prompt is updated first, then the same press
			// advances.
			if (Input.GetKeyDown (KeyCode.E))
			{
				if (usingController) {
					ShowControllerButtons (false);
				}
				Next ();
				interactTimeStamp = Time.time + interactCooldown;
			} else if (Input.GetKeyDown (KeyCode.JoystickButton2)) {
				if (!usingController) {
					ShowControllerButtons (true);
				}
				Next ();
				interactTimeStamp = Time.time + interactCooldown;
			}
		} else {
			// Credits drift upward every frame; input here skips Next entirely.
			creditsText.rectTransform.Translate (new Vector3 (0, scrollAmount * Time.deltaTime, 0));

			// Both keyboard keys and joystick button 7 return to build index 0.
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.E)) {
				SceneManager.LoadScene (0);
			} else if (Input.GetKeyDown (KeyCode.JoystickButton7)) {
				SceneManager.LoadScene (0);
			}
		}
	}

	void ShowDialogue(bool display)
	{
		showingDialogue = display;
		dialogueBubble.enabled = display;
		dialogueTextbox.enabled = display;

		if (usingController)
		{
			moreTextX.enabled = display;
		}
		else
		{
			moreTextE.enabled = display;
		}
	}

	void ShowControllerButtons(bool display)
	{
		// Remembered so that later prompts, including the end card's, match the last input used.
		usingController = display;

		// Swaps the more-text prompt, while leaving speech box, textbox present
		if(showingDialogue)
		{
			moreTextX.enabled = display;
			moreTextE.enabled = !display;
		}
	}

	void Next()
	{
		if (!inEndCard) {
			if (useEndCard1) {
				// On the last line, the first press only finishes typing; a press after typing has
				// ended moves to the end card.
				if (currentStep == dialogueNormalEnding.Length - 1) {
					if (isTyping) {
						StopTypingText ();
					} else {
						songSource.clip = endingSong;
						// Playback starts two seconds into the clip.
						songSource.time = 2;
						songSource.Play ();
						inEndCard = true; 
						SwitchCharacters (CHARACTERS.NONE);
						ShowDialogue (false);
						SwitchBackdrop ();
					}
				} else if (isTyping) {
					StopTypingText ();
				} else {
					currentStep++;
					SetDialogueText (dialogueNormalEnding [currentStep]);
					SwitchCharacters (whoIsTalkingNormalEnding [currentStep]);
				}
			} else {
				if (currentStep == dialogueAlternativeEnding.Length - 1) {
					if (isTyping) {
						StopTypingText ();
					} else {
						songSource.clip = endingSong;
						songSource.time = 2;
						songSource.Play ();
						inEndCard = true; 
						SwitchCharacters (CHARACTERS.NONE);
						ShowDialogue (false);
						SwitchBackdrop ();
					}
				} else if (isTyping) {
					StopTypingText ();
				} else {
					currentStep++;
					SetDialogueText (dialogueAlternativeEnding [currentStep]);
					SwitchCharacters (whoIsTalkingAlternativeEnding [currentStep]);
				}
			}
		} else {
			// Any press on the end card opens the credits; inCredits must be set before
			// SwitchBackdrop so that the credits branch runs.
			inCredits = true;
			creditsText.gameObject.SetActive (true);
			SwitchBackdrop ();
		}
	}

	void SwitchCharacters(CHARACTERS character)
	{
		blueBoss.enabled = false;
		yellowBoss.enabled = false;
		pinkBoss.enabled = false;
		becky.enabled = false;
		beckyCrying.enabled = false;

		switch (character)
		{
		case CHARACTERS.BLUE_BOSS:
			blueBoss.enabled = true;
			break;
		case CHARACTERS.PINK_BOSS:
			pinkBoss.enabled = true;
			break;
		case CHARACTERS.YELLOW_BOSS:
			yellowBoss.enabled = true;
			break;
		case CHARACTERS.BECKY:
			becky.enabled = true;
			break;
		case CHARACTERS.BECKY_CRYING:
			beckyCrying.enabled = true;
			break;
		}
	}

	void SwitchBackdrop()
	{
		// The branch depends on flags Next sets before calling, so each call must come after those
		// assignments.
		if (inBoardRoom && !inEndCard) {
			conferenceRoom.enabled = true;
		} else if (inEndCard && !inCredits) {
			conferenceRoom.enabled = false;

			if (useEndCard1)
			{
				endCard1.enabled = true;
			} 
			else
			{
				endCard2.enabled = true;	
			}
			endCardText.enabled = true;
			endCardBackground.enabled = true;
			if (usingController) {
				endCardX.enabled = true;
			} else {
				endCardE.enabled = true;
			}
		} else {
			if (useEndCard1) 
			{
				endCard1.enabled = false;
			} 
			else
			{
				endCard2.enabled = false;	
			}
			endCardText.enabled = false;
			ExitText.enabled = true;
		}
	}

	public void SetDialogueText(string newText)
	{
		string acceptedText = newText;
		float newLetterDelay = letterDelay;

		// Line formats: "|0.05|Hello" types Hello at 0.05 s per letter; "<sigh>" drops the first
		// and last characters and shows sigh in italics; any other text is shown as is.
		if (newText.Length > 0) {
			if (newText [0] == '|') {
				string[] delayAndText = newText.Split ('|');
				dialogueTextbox.fontStyle = FontStyle.Normal;
				if (delayAndText.Length == 3) {
					// Invariant culture lets "0.05" parse under any locale; an unparsable delay
					// falls back to letterDelay.
					if (!float.TryParse (delayAndText [1], NumberStyles.Float, CultureInfo.InvariantCulture, out newLetterDelay)) {
						newLetterDelay = letterDelay;
					}
					acceptedText = delayAndText [2];
				} else {
					// With any other count of '|', the text after the last '|' is used and the
					// default delay is kept.
					acceptedText = delayAndText [delayAndText.Length - 1];
				}
			} else if (newText [0] == '<') {
				acceptedText = newText.Substring (1, newText.Length - 2);
				dialogueTextbox.fontStyle = FontStyle.Italic;
			} else {
				dialogueTextbox.fontStyle = FontStyle.Normal;
			}
		}

		currDialogueText = acceptedText;
		currLetterDelay = newLetterDelay;

		isTyping = true;
		// Next only advances after isTyping clears, so each new coroutine starts after the
		// previous one has finished.
		StartCoroutine (AnimateText (acceptedText));
	}

	IEnumerator AnimateText(string strComplete)
	{
		int i = 0;
		dialogueTextbox.text = string.Empty;
		bool prevCharWasSpace = false;
		bool insertNewline = false;
		int currLineLength = 0;

		finishText = false;
		while(i < strComplete.Length && isTyping) 
		{
			char nextLetter = strComplete [i++];

			if (nextLetter == ' ') 
			{
				prevCharWasSpace = true;
				currLineLength++;
			} 
			else 
			{
				// At the first letter of a word, the whole word's length decides wrapping: with 28
				// per line, a line at 25 and a six-letter word give 31, so a newline is written
				// first.
				if(prevCharWasSpace)
				{
					// currDialogueText holds the same string as strComplete, and i - 1 is this
					// letter's index.
					int nextWordLength = GetNextWord (currDialogueText, i - 1).Length;
					if((currLineLength + nextWordLength) > maxCharsPerLine)
					{
						insertNewline = true;
					}
					else
					{
						currLineLength++;
					}
				}
				else
				{
					currLineLength++;
				}
				prevCharWasSpace = false;
			}

			if(insertNewline)
			{
				dialogueTextbox.text += "\n";
				// Stepping back re-reads the same letter, which then counts as the first character
				// of the new line; the preceding space stays on the previous line.
				i--;
				insertNewline = false;
				currLineLength = 0;
			}
			else
			{
				dialogueTextbox.text += nextLetter;
			}

			// After StopTypingText, once the current wait ends, the loop appends the rest without
			// yielding, so the line completes in that frame.
			if(!finishText)
			{
				// Slower delay for . ? ! , ; : *
				if(nextLetter == '.' || nextLetter == '!' || nextLetter == '?' || nextLetter == ',' || nextLetter == ';' || nextLetter == ':' || nextLetter == '*')
				{
					// Don't add period multiplier if end of sentence is '?!'
					if(i < strComplete.Length && strComplete[i] != '?' && strComplete[i] != '!')
					{
						// A punctuation mark that ends the text gets the normal delay, because the
						// index check fails.
						yield return new WaitForSeconds(currLetterDelay * periodDelayMultiplier);
						continue;
					}
				}

				yield return new WaitForSeconds(currLetterDelay);
			}
		}

		// Cleared only when the loop ends, which tells Next that the following press may advance.
		isTyping = false;
	}

	/// <summary>
	/// Returns the characters from startIndex up to, but not including, the next space or the end:
	/// in "go home", index 3 gives "home".
	/// </summary>
	string GetNextWord(string fullText, int startIndex)
	{
		string nextWord = string.Empty;
		int i = startIndex;
		char nextChar = fullText [i];

		while(nextChar != ' ' && (i + 1) < fullText.Length)
		{
			nextWord += nextChar;
			nextChar = fullText [++i];
		}
		// The loop stops before appending the final character, so it is added here unless it is a
		// space.
		if (nextChar != ' ') {
			nextWord += nextChar;
		}

		return nextWord;
	}

	public void StopTypingText()
	{
		// Does not stop the coroutine; AnimateText only stops waiting between letters.
		finishText = true;
	}
}
