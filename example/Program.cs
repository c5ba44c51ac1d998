/*
 * The start: does the engine's part for one small scene. It builds the player rig, a game controller, a
 * character who hands over the wand after talking, a log and a fire pit wired through ObjectEffects, then
 * plays input frame by frame and prints what the HUD and the objects show after each step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Assigned inside the Host.Build callback and read by Show and Shown, so those can run only
	/// after the build.
	/// </summary>
	static World world;

	public static void Main()
	{
		// Comes before Host.Build, because World.Reset restarts the host and registers the named
		// layers and Resources placeholders that the scripts look up.
		World.Reset();
		DialogueController wizard = null;
		FirepitController firepit = null;
		Host.Build(() =>
		{
			world = World.Rig();
			World.Add<GameController>(World.Obj("GameController"));
			wizard = World.Character("Wizard", new Vector3(0, 0, 6), "Hello there, traveller!",
				"|0.03|The log by the fire pit is cold, and the night will be long.", "<Take my wand, and light it.>");
			wizard.triggerEffectAfterFirstDialogue = true;
			// The wizard's single effect sequence sends EnableWand to the player, which turns on
			// spell picking and casting in PlayerController.
			World.Effects(wizard.gameObject, new[] { World.Fx(world.player, "EnableWand") });

			// The pit is at x 2, z 6, beside the wizard. The log below is at x 2, z 3.2, level
			// with where the walk ends.
			GameObject pit = World.Obj("Fire Pit", null, 2, 0, 6);
			World.Add<AudioSource>(pit);
			World.Add<PlayOneSound>(pit).sound = World.Clip("fire crackle");
			World.Add<SpellObjectController>(pit);
			firepit = World.Add<FirepitController>(pit);
			GameObject log = World.Obj("Log", null, 2, 0, 3.2f);
			World.Add<BoxCollider>(log);
			World.Add<SpellObjectController>(log).isFlammable = true;
			// The log's one effect sequence sends FireUp to the pit.
			World.Effects(log, new[] { World.Fx(pit, "FireUp") });
		});
		Host.Frame();
		Show("The scene is loaded");

		// Vertical at 1 for 0.8 s at walkSpeed 4 moves the player about 3.2 forward, to z 3.2. The
		// wizard at z 6 is then 2.8 away, inside reach 3.
		World.Hold("Vertical", 0.8f);
		Show("Walked up to the wizard");

		World.Press(KeyCode.E);
		// Each pass waits until typing ends, prints the shown line, then presses E again. The loop
		// ends once the text bubble image is disabled.
		while (true)
		{
			while (world.ui.isTyping)
				Host.Frame();
			Console.WriteLine("  HUD line: \"" + world.Hud<Text>("Dialogue Textbox").text.Replace("\n", " / ") + "\""
				+ (world.Hud<Text>("Dialogue Textbox").fontStyle == FontStyle.Italic ? " (italic)" : ""));
			World.Press(KeyCode.E);
			if (!world.Hud<Image>("Text Bubble").enabled)
				break;
		}
		Show("The conversation is over");

		World.Press(KeyCode.Alpha1);
		Show("Picked a spell with key 1");

		// Horizontal at 1 for 1 s at turnSpeed 90 turns the player about 90 degrees to face +x,
		// where the log lies 2 away.
		World.Hold("Horizontal", 1f);
		Show("Turned to the log");

		// Key 1 picks Fire, and the log is flammable, so Cast reaches IgniteObject on it.
		World.Cast(KeyCode.Alpha1);
		// Half a second of frames runs before the pit's state is printed.
		Host.Run(0.5f);
		Show("Cast the spell at the log");
		Console.WriteLine("  fire pit lit: " + firepit.isOnFire);
	}

	/// <summary>
	/// Prints x and z to one decimal place and the yaw in whole degrees, then which cursor, spell
	/// and picked-spell images are enabled.
	/// </summary>
	static void Show(string step)
	{
		Console.WriteLine(step + ":");
		Vector3 p = world.player.transform.position;
		Console.WriteLine("  player at (" + p.x.ToString("0.0") + ", " + p.z.ToString("0.0") + "), facing "
			+ world.player.transform.eulerAngles.y.ToString("0") + " degrees");
		Console.WriteLine("  cursor: " + Shown("(Cursor) ", "Talk", "Interact", "Grabbing", "Wand Active", "Wand Inactive", "E", "X")
			+ "; wand shown: " + world.wand.activeSelf
			+ "; pad spell wheel shown: " + world.Hud<Image>("Spell Wheel").enabled
			+ "; keyboard spells shown: " + Shown("(Keyboard) ", "Fire", "Water", "Earth", "Air", "Ice", "Lightning")
			+ "; picked: " + Shown("(Keyboard) ", "Fire Background", "Water Background", "Earth Background",
				"Air Background", "Ice Background", "Lightning Background"));
	}

	/// <summary>
	/// Joins, with commas, the names whose prefixed HUD image is enabled, or gives "none". For
	/// example, if only "(Cursor) Talk" is enabled, the result is "Talk".
	/// </summary>
	static string Shown(string prefix, params string[] names)
	{
		string shown = "";
		foreach (string name in names)
			if (world.Hud<Image>(prefix + name).enabled)
				shown += (shown == "" ? "" : ", ") + name;
		return shown == "" ? "none" : shown;
	}
}
