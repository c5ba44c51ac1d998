/*
 * Drives the player controller and NPC dialogue through scenes built with World and Host, and
 * checks HUD graphics, the typed text box, sound sources and NPC fields. Each test resets the
 * world first. Scene builds a rig plus one NPC two units ahead of the player, and Talk plays one
 * whole conversation by pressing E until the bubble closes. Every build reassigns the static w, so
 * the helpers read whichever world was built last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests
{
	static World w;

	/// <summary>
	/// set runs inside the build callback before the first Host.Frame, so any NPC fields it sets
	/// are in place from that frame on; set may be null. lines become the NPC's first dialogue.
	/// </summary>
	static DialogueController Scene(Action<DialogueController> set, params string[] lines)
	{
		World.Reset();
		DialogueController d = null;
		Host.Build(() => {
			w = World.Rig();
			d = World.Character("Npc", new Vector3(0, 0, 2), lines);
			set?.Invoke(d);
		});
		Host.Frame();
		return d;
	}

	static bool On(string hud) => w.Hud<Graphic>(hud).enabled;
	static Text Box => w.Hud<Text>("Dialogue Textbox");

	// One conversation with E: the lines shown until the bubble closes.
	static List<string> Talk()
	{
		List<string> said = new List<string>();
		World.Press(KeyCode.E);
		// The cap of 20 ends the loop if the bubble never closes, and it also bounds the size of
		// the returned list.
		for (int n = 0; On("Text Bubble") && n < 20; n++)
		{
			// A line read before typing ends would be only partly shown.
			while (w.ui.isTyping)
				Host.Frame();
			said.Add(Box.text);
			World.Press(KeyCode.E);
		}
		return said;
	}

	static DialogueController.ResponseText R(string line) => new DialogueController.ResponseText { textBody = new[] { line } };

	[Fact]
	public void Walk()
	{
		World.Reset();
		Host.Build(() => w = World.Rig());
		Host.Frame();
		Transform p = w.player.transform;
		// With Vertical 1 and Fire1 held for one second, the player is expected to be 4 units
		// along z, with Walk at 1 and Sprint at 0.2. Turning with Horizontal 1 then ends at yaw 90
		// with Sprint back at 0.
		Host.SetAxis("Vertical", 1);
		Host.SetButton("Fire1", true);
		Host.Run(1);
		Assert.Equal(4, p.position.z, 3);
		Assert.Equal(1, w.animator.GetFloat("Walk"));
		Assert.Equal(0.2f, w.animator.GetFloat("Sprint"));
		Host.SetAxis("Vertical", 0);
		Host.SetAxis("Horizontal", 1);
		Host.SetButton("Fire1", false);
		Host.Run(1);
		Assert.Equal(90, p.eulerAngles.y, 2);
		Assert.Equal(1, w.animator.GetFloat("Turn"));
		Assert.Equal(0, w.animator.GetFloat("Sprint"));
		// Once focus is lost, another second of Vertical input must leave both position and yaw
		// unchanged.
		Host.SetFocus(false);
		Host.SetAxis("Vertical", 1);
		Host.Run(1);
		Assert.Equal(4, p.position.z, 3);
		Assert.Equal(90, p.eulerAngles.y, 2);
	}

	[Fact]
	public void Talking()
	{
		Sprite face = new Sprite(), hat = new Sprite();
		DialogueController d = Scene(d => {
			d.showQuestionMark = true;
			d.voicePitch = 1.2f;
			d.characterPortrait = face;
			d.characterPortraitAccessory = hat;
			// The effect is held until the conversation closes, so the wand is still off on the
			// last line and on once the bubble is gone.
			d.triggerEffectAfterFirstDialogue = true;
			World.Effects(d.gameObject, new[] { World.Fx(w.player, "EnableWand") });
		}, "Hello there.", "Bye");
		GameObject mark = d.questionMarkInstance;
		Assert.True(mark && On("(Cursor) Talk") && On("(Cursor) X"));
		World.Press(KeyCode.E);
		// Vertical input during the talk must not move the player, which is checked at the origin
		// below.
		Host.SetAxis("Vertical", 1);
		Host.Run(1);
		Assert.False(mark);
		Assert.True(On("Text Bubble") && On("Portrait") && On("Portrait Accessory"));
		Assert.Same(face, w.Hud<Image>("Portrait").sprite);
		Assert.Same(hat, w.Hud<Image>("Portrait Accessory").sprite);
		Assert.Equal("Hello there.", Box.text);
		AudioSource voice = w.sound.talkingSource;
		Assert.True(voice.isPlaying && voice.loop);
		Assert.Equal(1.2f, voice.pitch);
		Assert.Same(w.sound.talking, voice.clip);
		Assert.Equal(Vector3.zero, w.player.transform.position);
		Host.SetAxis("Vertical", 0);
		World.Press(KeyCode.E, 1);
		Assert.Equal("Bye", Box.text);
		Assert.False(w.wand.activeSelf);
		World.Press(KeyCode.E);
		Assert.False(On("Text Bubble") || On("Portrait") || voice.isPlaying);
		Assert.True(w.wand.activeSelf && On("(Cursor) E") && !On("(Cursor) X"));
		Assert.Equal(0, w.Hud<Image>("Portrait Accessory").color.a);
		// Unity's SendMessage logs "has no receiver" when no component handles the message, so
		// this assert catches effect method names that nothing answers.
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void RespondHelpReward()
	{
		DialogueController d = Scene(d => {
			d.responseTextList = new[] { R("Thanks!"), R("Hm.") };
			d.finalCoinGiverText = new[] { "Enjoy." };
			World.Add<GameController>(World.Obj("GameController"));
		}, "Help me?");
		GameObject g = d.gameObject;
		// ActivateEffect(1) runs the first effect list, here three calls in order. The next talk
		// then gives R0's line and one coin, and a later talk gives finalCoinGiverText without a
		// second coin.
		World.Effects(World.Obj("Lever"), new[] { World.Fx(g, "RespondToEffect", 0), World.Fx(g, "HelpNPC"),
			World.Fx(g, "RespondToEffect", 1) }).ActivateEffect(1);
		Assert.Equal(new[] { "Thanks!" }, Talk());
		Assert.Equal(1, GameController.gController.numCoins);
		Assert.True(On("Coins (Temp)"));
		Assert.Equal("1", w.Hud<Text>("Coins (Temp)").text);
		Assert.Equal(new[] { "Enjoy." }, Talk());
		Assert.Equal(1, GameController.gController.numCoins);
	}

	[Fact]
	public void Memo()
	{
		World.Reset();
		Host.Build(() => w = World.Rig());
		Host.Frame();
		foreach (bool pad in new[] { false, true })
		{
			w.canvas.SendMessage("ShowMemo", true);
			Assert.True(On("Memo Background") && On("Memo Text 1"));
			Host.SetAxis("Vertical", 1);
			Host.Frame();
			Host.SetAxis("Vertical", 0);
			Assert.Equal(Vector3.zero, w.player.transform.position);
			string[] pages = { "1", "2", "3", "4", pad ? "5 - Controller" : "5 - Keyboard", "6" };
			for (int i = 1; i < 6; i++)
			{
				World.Press(pad ? KeyCode.JoystickButton2 : KeyCode.E);
				Assert.True(On("Memo Text " + pages[i]) && !On("Memo Text " + pages[i - 1]));
			}
			World.Press(KeyCode.E);
			Assert.False(On("Memo Background") || On("Memo Text 6"));
		}
	}

	[Fact]
	public void TypingRules()
	{
		Scene(null, "|0.1|Slow words", "<Quiet now>", "The quick brown fox jumps over the lazy dog");
		// The |0.1| prefix is stripped from the shown text. After 0.3 s, 2 to 5 characters are
		// shown, which fits about 0.1 s per character. Pressing E in mid-line shows the whole line
		// at once.
		World.Press(KeyCode.E, 0.3f);
		Assert.InRange(Box.text.Length, 2, 5);
		World.Press(KeyCode.E, 0.12f);
		Assert.Equal("Slow words", Box.text);
		Assert.False(w.ui.isTyping);
		// The angle brackets are removed and the box turns italic; the next plain line sets it
		// back to Normal.
		World.Press(KeyCode.E, 1);
		Assert.Equal("Quiet now", Box.text);
		Assert.Equal(FontStyle.Italic, Box.fontStyle);
		// The newline lands after the first 26 characters, "The quick brown fox jumps ", and the
		// trailing space is kept.
		World.Press(KeyCode.E, 2);
		Assert.Equal("The quick brown fox jumps \nover the lazy dog", Box.text);
		Assert.Equal(FontStyle.Normal, Box.fontStyle);
	}

	[Fact]
	public void FirstThenFollowupLinesAndEffects()
	{
		DialogueController d = Scene(d => {
			d.followupText = new[] { "C" };
			d.triggerEffectAfterFollowupDialogue = true;
			// The second list fires after the followup dialogue: nothing plays after A and B, the
			// success clip plays once C has been shown, and C keeps repeating afterwards.
			World.Effects(d.gameObject, new Effect[0], new[] { World.Fx(w.player, "PlayPuzzleSuccess") });
		}, "A", "B");
		Assert.Equal(new[] { "A", "B" }, Talk());
		Assert.Empty(w.sound.audioSource.played);
		Assert.Equal(new[] { "C" }, Talk());
		Assert.Equal(new[] { w.sound.puzzleSuccess }, w.sound.audioSource.played);
		Assert.Equal(new[] { "C" }, Talk());
	}

	[Fact]
	public void LoopSilentOrTurnedOff()
	{
		// loopConversation replays the first lines. Without it, and with no followup, a second
		// talk shows nothing. turnOffAfter deactivates the NPC object.
		Scene(d => d.loopConversation = true, "A");
		Talk();
		Assert.Equal(new[] { "A" }, Talk());
		Scene(null, "A");
		Talk();
		Assert.Empty(Talk());
		DialogueController off = Scene(d => d.turnOffAfter = true, "A");
		Talk();
		Assert.False(off.gameObject.activeSelf);
		Assert.Empty(Talk());
	}

	[Fact]
	public void ResponsesRangeAndTemporary()
	{
		DialogueController d = Scene(d => {
			d.followupText = new[] { "F" };
			d.responseTextList = new[] { R("R0"), R("R1") };
		}, "A");
		GameObject g = d.gameObject;
		// After the first list's params 2 and 1.4, talks still show F. The second list's 0.6 ends
		// on R1, which persists. RespondToEffect(0, true) shows R0 only once.
		ObjectEffects fx = World.Effects(World.Obj("Lever"),
			new[] { World.Fx(g, "RespondToEffect", 2), World.Fx(g, "RespondToEffect", 1.4f) },
			new[] { World.Fx(g, "RespondToEffect", 0.6f) });
		Talk();
		fx.ActivateEffect(1);
		Assert.Equal(new[] { "F" }, Talk());
		d.RespondToEffect(0, true);
		Assert.Equal(new[] { "R0" }, Talk());
		Assert.Equal(new[] { "F" }, Talk());
		fx.ActivateEffect(2);
		Assert.Equal(new[] { "R1" }, Talk());
		Assert.Equal(new[] { "R1" }, Talk());
	}

	[Fact]
	public void AutomaticResponseBeforeAnyTalk()
	{
		DialogueController d = Scene(null, "Watch out!");
		// AutomaticResponse opens the bubble and starts the voice without E, then closes both by
		// itself between 0.5 and 1.1 s later.
		World.Effects(World.Obj("Alarm"), new[] { World.Fx(d.gameObject, "AutomaticResponse", 1) }).ActivateEffect(1);
		Host.Run(0.5f);
		Assert.True(On("Text Bubble") && w.sound.talkingSource.isPlaying);
		Assert.Equal("Watch out!", Box.text);
		Host.Run(0.6f);
		Assert.False(On("Text Bubble") || w.sound.talkingSource.isPlaying);
	}
}
