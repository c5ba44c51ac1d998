/*
 * Runs one character's conversation on the main UI canvas, moving one step for each call to
 * Activate. The step uses the first-time lines or the follow-up lines, whichever set currently
 * applies. currentText is −1 while no conversation is open. Activate opens the conversation,
 * finishes the line being typed, advances a line, or closes it through Deactivate after the last
 * line. RespondToEffect and HelpNPC switch the character to follow-up lines. After the character
 * has been helped, GiveCoin sends a coin pickup and swaps in the final lines. An optional question
 * mark marker is made in Awake and destroyed when the first conversation opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueController : MonoBehaviour {
    public GameObject parentObject;
    public GameObject questionMarkPrefab;
    public GameObject questionMarkInstance;
    public bool showQuestionMark;

    public float xAdjustment;
    public float yAdjustment;
    public float zAdjustment;

    public Canvas MainUI;
    private MainUI mainUIScript;
    public bool loopConversation;
    /// <summary>
    /// Deactivate clears this after a completed conversation, and from then on followupText is used
    /// unless loopConversation is set.
    /// </summary>
    public bool firstTime = true;
    public string[] text;
    public string[] followupText;
    public string[] finalCoinGiverText;
    public ResponseText[] responseTextList;
    public bool hasBeenHelped;
    public bool coinGiven;

    public bool active;
    public bool turnOffAfter;
    public bool triggerEffectAfterFirstDialogue;
    public bool triggerEffectAfterFollowupDialogue;
    public bool triggerEffectAfterFollowupDialogueMultipleTimes;

    public Sprite characterPortrait;
    public Sprite characterPortraitAccessory;

    #region Private variables
    /// <summary>
    /// −1 means closed. Otherwise this is the index of the shown line in text or followupText,
    /// depending on which branch Activate takes.
    /// </summary>
    private int currentText = -1;
    [Range(.5f, 1.5f)] public float voicePitch = 1f;
    public bool randomPitch = true;
    #endregion

    #region Temporary respond variables
    /// <summary>
    /// These are set by the two-argument RespondToEffect. When the next follow-up ends, Activate copies
    /// oldResponse back into followupText and clears finishTempResponse.
    /// </summary>
    public bool finishTempResponse;
    public ResponseText oldResponse;
    #endregion

    [System.Serializable]
    public struct ResponseText {
        public string[] textBody;
    }

    private void Awake() {

        if (parentObject == null) {
            parentObject = gameObject.transform.parent.gameObject;
        }

        if (questionMarkPrefab == null) {
            questionMarkPrefab = Resources.Load("Functionality/QuestionMark") as GameObject;
        }

        if (showQuestionMark) {
            ActivateQuestionMark();
        }

        if (randomPitch) {
            // The random pitch replaces any pitch set in the Inspector.
            voicePitch = Random.Range(.9f, 1.1f);
        }
    }

    /// <summary>
    /// When MainUI is unset, the player's parent must hold the Canvas among its children.
    /// </summary>
    void Activate(GameObject player) {
        active = true;

        if (MainUI == null) {
            MainUI = player.transform.parent.gameObject.GetComponentInChildren<Canvas>();
        }

        mainUIScript = MainUI.GetComponent<MainUI>();

        // change the portraits
        if (characterPortrait != null) {
            mainUIScript.SendMessage("SetPortrait", characterPortrait);
        }

        if (characterPortraitAccessory != null) {
            mainUIScript.SendMessage("SetPortraitAccessory", characterPortraitAccessory);
        }

        // With three first-time lines, calls move currentText from −1 to 0 (opening the
        // conversation), then to 1, then to 2. The next call closes it.
        if (firstTime || loopConversation) {
            if (currentText == -1) {
                ActivateDialogue();
            } else if (currentText == text.Length - 1) {
                // While a line is still typing, a call only finishes that line instead of moving
                // on.
                if (mainUIScript.isTyping) {
                    mainUIScript.StopTypingText();
                } else {
                    Deactivate(false);

                    if (triggerEffectAfterFirstDialogue) {
                        gameObject.GetComponent<ObjectEffects>().ActivateEffect(1);
                    }

                    // Here the conversation closes before the coin is given. In the follow-up
                    // branch the coin is given first.
                    if (hasBeenHelped && !coinGiven) { // give the coin after they said "yes" i.e. confirmed the end of the quest for help!
                        GiveCoin();
                    }
                }
            } else {
                if (mainUIScript.isTyping) {
                    mainUIScript.StopTypingText();
                } else {
                    currentText++;
                    mainUIScript.SetDialogueText(text[currentText]);
                }
            }
        } else {
            // Without follow-up lines, the character stays silent after its first conversation.
            if(followupText.Length <= 0) {
                return;
            }

            if (currentText == -1) {
                ActivateDialogue();
            } else if (currentText == followupText.Length - 1) {
                if (mainUIScript.isTyping) {
                    mainUIScript.StopTypingText();
                } else {
                    // GiveCoin swaps followupText for finalCoinGiverText, so the closing call here
                    // already loads the lines for the next conversation.
                    if (hasBeenHelped && !coinGiven) {
                        GiveCoin();
                    }

                    Deactivate(false);

                    if (triggerEffectAfterFollowupDialogue) {
                        gameObject.GetComponent<ObjectEffects>().ActivateEffect(2);
                    }

                    // This restores the lines that were saved before the temporary response, so
                    // the response plays only once.
                    if (finishTempResponse) {
                        followupText = oldResponse.textBody;
                        finishTempResponse = false;
                    }
                }
            } else {
                if (mainUIScript.isTyping) {
                    mainUIScript.StopTypingText();
                } else {
                    currentText++;
                    mainUIScript.SetDialogueText(followupText[currentText]);
                }
            }
        }

    }


    /// <summary>
    /// The marker is spawned at the offsets, then its anchored position is set to the parent's
    /// position plus the offsets. It is then reparented next to this object, and every Image layer
    /// except "Question Mark" is hidden.
    /// </summary>
    private void ActivateQuestionMark() {

        questionMarkInstance = Instantiate(questionMarkPrefab,
            new Vector3(xAdjustment,
            parentObject.transform.position.y + yAdjustment,
            zAdjustment),
        Quaternion.identity);

        questionMarkInstance.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(parentObject.transform.position.x + xAdjustment,
            parentObject.transform.position.y + yAdjustment,
            parentObject.transform.position.z + zAdjustment);
        questionMarkInstance.transform.SetParent(transform.parent);

        Image[] imageLayers = questionMarkInstance.GetComponentsInChildren<Image>();
        foreach (Image layer in imageLayers) {
            if (layer.name != "Question Mark") {
                layer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Destroying the marker here means it shows only until the character first speaks. This relies
    /// on mainUIScript, which Activate and AutomaticResponse assign.
    /// </summary>
    private void ActivateDialogue() {
        if (questionMarkInstance != null) {
            Destroy(questionMarkInstance);
        }

        currentText = 0;

        // change the pitch of the speech based on the character
        mainUIScript.ShowDialogue(true, voicePitch);

        if (firstTime || loopConversation) {
            mainUIScript.SetDialogueText(text[currentText]);
        } else {
            mainUIScript.SetDialogueText(followupText[currentText]);
        }
    }

    /// <summary>
    /// firstTime is cleared when a conversation is closed normally, or when the player walked off
    /// while the last first-time line was showing.
    /// </summary>
    private void Deactivate(bool walkedOff) {
        if (!walkedOff || (walkedOff && currentText == text.Length - 1)) {
            firstTime = false;
        }

        currentText = -1;

        mainUIScript.SetDialogueText(string.Empty);
        mainUIScript.ShowDialogue(false, 1f);

        // Disabling the object stops this character from being activated again.
        if (turnOffAfter)
            this.gameObject.SetActive(false);

        active = false;
    }

    /// <summary>
    /// The range check compares the unrounded value. With three responses, 1.6 passes and rounds to
    /// index 2, while 2.6 fails. Once the character has been helped, responses are ignored.
    /// </summary>
    public void RespondToEffect(float messageParam) {
        int roundedParam = Mathf.RoundToInt(messageParam);

        // if something was received over a int value, which is out of range of the array indexer
        // then just cut it off before you get to the array
        if (!hasBeenHelped && responseTextList.Length - 1 >= messageParam) {
            ResponseText r = responseTextList[roundedParam];

            // you're responding after being helped, so no more looping is needed
            loopConversation = false;
            firstTime = false;

            followupText = r.textBody;
        }
    }

    /// <summary>
    /// A temporary response first saves whichever line set is current, so Activate can bring it
    /// back after the response has played.
    /// </summary>
    public void RespondToEffect(float messageParam, bool temporaryResponse) {
        if (!hasBeenHelped) {

            if (temporaryResponse) {
                // first temporarily save the current text into the general structure - this preserves all the different options for dialogue!
                if (firstTime || loopConversation) {
                    oldResponse.textBody = text;
                } else {
                    oldResponse.textBody = followupText;
                }

                finishTempResponse = true;
            }

            int roundedParam = Mathf.RoundToInt(messageParam);
            ResponseText r = responseTextList[roundedParam];

            // you're responding after being helped, so no more looping is needed
            loopConversation = false;
            firstTime = false;

            followupText = r.textBody;
        }
    }

    // sent from the activator script on NPC
    public void HelpNPC() {
        hasBeenHelped = true;
        loopConversation = false;
        firstTime = false;
    }

    /// <summary>
    /// This opens the conversation at its first line and closes it after deactivateDelay seconds,
    /// whatever line is showing.
    /// </summary>
    public void AutomaticResponse(float deactivateDelay) {
        if (MainUI == null) {
            MainUI = GameObject.FindGameObjectWithTag("Player").transform.parent.gameObject.GetComponentInChildren<Canvas>();
        }
        mainUIScript = MainUI.GetComponent<MainUI>();
        ActivateDialogue();
        StartCoroutine(DelayedDeactivation(deactivateDelay));
    }

    /// <summary>
    /// coinGiven makes sure the coin is given only once, because Activate checks it before each
    /// call here.
    /// </summary>
    public void GiveCoin() {
        coinGiven = true;
        GameObject.Find("CharacterController").SendMessage("PickupCoin");
        followupText = finalCoinGiverText;
    }

    /// <summary>
    /// While a conversation is open, the portrait updates at once. Otherwise the new sprite is sent
    /// at the next Activate.
    /// </summary>
    public void SetPortrait(Sprite newPortrait) {
        characterPortrait = newPortrait;
        if (active) {
            mainUIScript.SendMessage("SetPortrait", characterPortrait);
        }
    }

    IEnumerator DelayedDeactivation(float seconds) {
        yield return new WaitForSeconds(seconds);
        Deactivate(false);
    }
}
