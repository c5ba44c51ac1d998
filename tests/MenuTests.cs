/*
 * Exercises the pause menu, the level-end fade and the final scene using keyboard, joystick and
 * stick input, and records each scene load in loaded. Paused builds a level in scene 2, which
 * scenes 0 and 2 rebuild, then drops focus to open the menu. Go and Stick wait 0.2 s after each
 * input so that moves don't fall inside the menu's cooldown. Final fills every Image and Text
 * field of FinalSceneController by reflection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Who = FinalSceneController.CHARACTERS;

public class MenuTests
{
	World w;
	List<int> loaded = new List<int>();
	FinalSceneController fin;
	GameController gc2;

	/// <summary>
	/// FindIndex returns -1 when no cursor is enabled, so Cur is 0 in that case (for example while
	/// the mouse cursor shows) and 1 to 5 otherwise.
	/// </summary>
	int Cur() => Array.FindIndex(new[] { w.ui.cursor1, w.ui.cursor2, w.ui.cursor3, w.ui.cursor4, w.ui.cursor5 }, c => c.enabled) + 1;

	static void Go(KeyCode k) { Host.Press(k); Host.Run(0.2f); }

	/// <summary>
	/// Releasing the axis after one frame turns the input into a single flick.
	/// </summary>
	static void Stick(string axis, float v) { Host.SetAxis(axis, v); Host.Frame(); Host.SetAxis(axis, 0); Host.Run(0.2f); }

	// A level in scene 2 (scenes 0 and 2 load it again), paused by losing focus.
	void Paused()
	{
		World.Reset();
		Action level = () => { w = World.Rig(); loaded.Add(Host.activeScene); };
		Host.RegisterScene(0, level);
		Host.RegisterScene(2, level);
		Host.activeScene = 2;
		Host.Build(level);
		Host.Frame();
		Host.SetFocus(false);
	}

	[Fact]
	public void PauseMenu()
	{
		Paused();
		Host.SetAxis("Vertical", 1);
		Host.Run(0.5f);
		Assert.True(w.ui.pauseModal.enabled && w.ui.backgroundColor.enabled && Cur() == 1);
		Assert.Equal(Vector3.zero, w.player.transform.position);
		Host.SetAxis("Vertical", 0);
		// Starting from entry 1, S, DownArrow and right stick -1 move down to 4. Dpad +1, W and
		// UpArrow then move back up to 1.
		Go(KeyCode.S);
		Go(KeyCode.DownArrow);
		Stick("Joystick Right Stick Y", -1);
		Assert.Equal(4, Cur());
		Stick("Joystick Dpad Y", 1);
		Go(KeyCode.W);
		Go(KeyCode.UpArrow);
		Assert.Equal(1, Cur());
		Go(KeyCode.E);
		Assert.False(w.ui.pauseModal.enabled);
		Host.SetAxis("Vertical", 1);
		Host.Run(0.5f);
		Host.SetAxis("Vertical", 0);
		Assert.True(w.player.transform.position.z > 1.9f);

		Host.SetFocus(false);
		Go(KeyCode.S);
		Go(KeyCode.Return);
		Assert.True(w.player.transform.position == Vector3.zero && !w.ui.pauseModal.enabled);
		Host.SetFocus(false);
		Go(KeyCode.S);
		Go(KeyCode.JoystickButton0);
		Assert.True(w.ui.optionsModal.enabled && !w.ui.controlsModal.enabled);
		Go(KeyCode.KeypadEnter);
		Assert.True(!w.ui.optionsModal.enabled && w.ui.controlsModal.enabled);
		// Moving the mouse shows the mouse cursor and hides all five entry cursors, so Cur is 0.
		Stick("Mouse X", 1);
		Assert.True(w.ui.cursorMouse.enabled && Cur() == 0);
		Go(KeyCode.S);
		Go(KeyCode.E);
		Assert.Equal(new[] { 2, 2 }, loaded);

		Host.SetFocus(false);
		// JoystickButton1 jumps to entry 5 without loading anything; E on that entry then loads
		// scene 0.
		Go(KeyCode.JoystickButton1);
		Assert.True(Cur() == 5 && loaded.Count == 2);
		Go(KeyCode.E);
		Assert.Equal(new[] { 2, 2, 0 }, loaded);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void MenuCursorBoundsCooldownAndBack()
	{
		Paused();
		Go(KeyCode.W);
		Assert.Equal(1, Cur());
		// A second S 0.1 s after the first leaves the cursor on 2, but one a further 0.02 s later
		// moves it to 3. The move cooldown therefore falls between those gaps. Three more presses
		// of S stop at entry 5.
		Host.Press(KeyCode.S);
		Host.Run(0.1f);
		Host.Press(KeyCode.S);
		Assert.Equal(2, Cur());
		Host.Run(0.02f);
		Host.Press(KeyCode.S);
		Assert.Equal(3, Cur());
		Host.Run(0.2f);
		for (int i = 0; i < 3; i++)
			Go(KeyCode.S);
		Assert.True(Cur() == 5 && loaded.Count == 1);
		Go(KeyCode.JoystickButton6);
		Assert.Equal(new[] { 2, 0 }, loaded);
	}

	// The final scene in build index 1, its parts set as the editor would; a second GameController comes with it.
	void Final()
	{
		GameObject c = World.Obj("Final Canvas");
		fin = World.Add<FinalSceneController>(c);
		// Each Image or Text field gets a child object named after the field; all other fields are
		// set below.
		foreach (var f in typeof(FinalSceneController).GetFields())
			if (f.FieldType == typeof(Image) || f.FieldType == typeof(Text))
				f.SetValue(fin, World.Obj(f.Name, c.transform).AddComponent(f.FieldType));
		fin.creditsText.gameObject.SetActive(false);
		fin.dialogueNormalEnding = new[] { "We lost the deal.", "|0.01|Pack up." };
		fin.whoIsTalkingNormalEnding = new[] { Who.BECKY_CRYING, Who.BLUE_BOSS };
		fin.dialogueAlternativeEnding = new[] { "<Promoted!>" };
		fin.whoIsTalkingAlternativeEnding = new[] { Who.PINK_BOSS };
		fin.songSource = World.Add<AudioSource>(c);
		fin.endingSong = World.Clip("ending");
		gc2 = World.Add<GameController>(World.Obj("GameController"));
	}

	[Fact]
	public void LevelEndAndEnding()
	{
		World.Reset();
		Host.RegisterScene(0, () => loaded.Add(0));
		Host.RegisterScene(1, Final);
		GameController gc = null;
		Host.Build(() => {
			w = World.Rig();
			gc = World.Add<GameController>(World.Obj("GameController"));
		});
		Host.Frame();
		gc.numCoins = 2;
		Image fade = w.fade.GetComponent<Image>();
		// At 0.5 s the fade is under way and scene 0 is still active. By 1.02 s alpha is 1, scene
		// 1 is loaded and the 2 coins are saved as scene1Coins.
		w.ui.FadeToBlack(true, gc.gameObject);
		Host.Run(0.5f);
		Assert.True(fade.color.a > 0.4f && Host.activeScene == 0);
		Host.Run(0.52f);
		Assert.True(fade.color.a == 1 && Host.activeScene == 1 && PlayerPrefs.GetInt("scene1Coins") == 2);
		Host.Frame();
		// One frame later, the second GameController from the final scene is gone and the first
		// one remains as gController.
		Assert.True(gc && !gc2 && GameController.gController == gc);

		Assert.True(fin.beckyCrying.enabled && fin.dialogueBubble.enabled && fin.moreTextE.enabled && !fin.becky.enabled);
		// The first line isn't fully shown before the first E; after that press it is.
		Assert.NotEqual("We lost the deal.", fin.dialogueTextbox.text);
		Host.Press(KeyCode.E);
		Assert.Equal("We lost the deal.", fin.dialogueTextbox.text);
		Host.Press(KeyCode.E);
		Host.Run(0.5f);
		Assert.True(fin.blueBoss.enabled && !fin.beckyCrying.enabled && fin.dialogueTextbox.text == "Pack up.");
		Host.Press(KeyCode.E);
		Assert.True(fin.endCard1.enabled && fin.endCardText.enabled && fin.endCardE.enabled && !fin.endCard2.enabled);
		Assert.True(!fin.dialogueBubble.enabled && !fin.blueBoss.enabled && fin.songSource.played[0] == fin.endingSong);
		Host.Press(KeyCode.E);
		Assert.True(fin.creditsText.gameObject.activeSelf && fin.ExitText.enabled && !fin.endCard1.enabled);
		// The credits are expected to rise 1 unit over 1 s.
		float y = fin.creditsText.transform.position.y;
		Host.Run(1);
		Assert.Equal(y + 1, fin.creditsText.transform.position.y, 3);
		Host.Press(KeyCode.Escape);
		Assert.True(loaded[0] == 0 && Host.activeScene == 0 && gc);
	}

	[Fact]
	public void EndingByCoinThreshold()
	{
		foreach (int coins in new[] { 5, 4 })
		{
			World.Reset();
			PlayerPrefs.SetInt("scene1Coins", coins);
			Host.activeScene = 1;
			Host.Build(Final);
			// 5 saved coins give the alternative ending's pink boss and 4 give the normal ending's
			// crying Becky.
			Assert.True(fin.pinkBoss.enabled == (coins == 5) && fin.beckyCrying.enabled == (coins == 4));
		}
	}
}
