/*
 * Exercises spells, HUD and hazards end to end. Each test calls World.Reset, builds a scene inside
 * Host.Build, steps time with Host.Frame or Host.Run, and feeds input through Host.SetKey,
 * SetAxis, SetButton, World.Press or World.Cast. Assertions read HUD images by name,
 * SpellObjectController flags and the fade image's alpha. Wand builds a shared rig in which each
 * spell index's effect writes its own fade value, so Alpha after a cast shows which effect ran.
 * Most tests end by checking the host log for "has no receiver".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests
{
	/// <summary>
	/// Rig of the current test, replaced inside each build; On and Alpha read through it.
	/// </summary>
	World w;

	bool On(string name) => w.Hud<Image>(name).enabled;
	/// <summary>
	/// The UpdateFadeAmount effects write this value, so after a cast it shows which effect index
	/// ran.
	/// </summary>
	float Alpha => w.fade.GetComponent<Image>().color.a;
	Effect Fade(float a) => World.Fx(w.canvas, "UpdateFadeAmount", a);

	// The rig with the wand given and a spell object 2.5 ahead whose effects 1..6 set the fade to a tenth of their index.
	SpellObjectController Wand(Action<SpellObjectController> set = null)
	{
		World.Reset();
		SpellObjectController s = null;
		Host.Build(() => {
			w = World.Rig();
			GameObject go = World.Obj("Target", null, 0, 0, 2.5f);
			World.Add<BoxCollider>(go);
			s = World.Add<SpellObjectController>(go);
			// Six effect lists of one Fade each, list i writing i/10: Alpha1 leaves 0.1 and Alpha6
			// leaves 0.6.
			World.Effects(go, Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => new[] { Fade(i / 10f) }));
			// Runs before the first frame, so flags set here are in place when the components
			// start.
			set?.Invoke(s);
		});
		Host.Frame();
		w.player.SendMessage("EnableWand");
		return s;
	}

	[Fact]
	public void SpellHudAndCrosshair()
	{
		World.Reset();
		DialogueController wizard = null;
		Host.Build(() => {
			w = World.Rig();
			// Standing 2 ahead puts the wizard in talk range; after its first dialogue its effect
			// sends EnableWand to the player.
			wizard = World.Character("Wizard", new Vector3(0, 0, 2), "Take it.");
			wizard.triggerEffectAfterFirstDialogue = true;
			World.Effects(wizard.gameObject, new[] { World.Fx(w.player, "EnableWand") });
		});
		Host.Frame();
		Assert.True(On("(Cursor) Talk") && On("(Cursor) X") && !w.wand.activeSelf && !On("(Controller) Fire"));
		World.Press(KeyCode.JoystickButton2, 1);
		World.Press(KeyCode.JoystickButton2);
		// The wand now comes from that dialogue, and after controller input the HUD shows the
		// controller entries.
		Assert.True(w.wand.activeSelf && On("(Controller) Fire") && On("Spell Wheel") && !On("(Keyboard) Fire"));

		// The body is the character's parent; at z 9 it is out of range, so the cursor falls back
		// to the wand state.
		Transform body = wizard.transform.parent;
		body.position = new Vector3(0, 0, 9);
		Host.Frame();
		Assert.True(On("(Cursor) Wand Inactive") && !On("(Cursor) Talk") && !On("(Cursor) X"));
		// Alpha2 selects Water and switches the HUD to the keyboard set.
		World.Press(KeyCode.Alpha2);
		Assert.True(On("(Keyboard) Fire") && On("(Keyboard) Water Background") && !On("(Controller) Fire"));
		Assert.True(On("(Cursor) Wand Active") && !On("(Cursor) Wand Inactive"));
		// Back in range after keyboard input, the talk prompt reads E instead of X.
		body.position = new Vector3(0, 0, 2);
		Host.Frame();
		Assert.True(On("(Cursor) Talk") && On("(Cursor) E") && !On("(Cursor) X"));

		// Holding JoystickButton4 opens the wheel at (0, -20, 0) and hides the talk cursor.
		Host.SetKey(KeyCode.JoystickButton4, true);
		Host.Frame();
		Assert.Equal(new Vector3(0, -20, 0), w.ui.controllerSpellsGroup.localPosition);
		Assert.True(On("(Controller) Fire") && !On("(Keyboard) Fire") && !On("(Cursor) Talk") && !On("(Cursor) X"));
		// The stick at (0.4, -0.9) points at about 294 degrees, inside Earth's sector between 268
		// and 319 (see WheelAngles).
		Host.SetAxis("Joystick Right Stick X", 0.4f);
		Host.SetAxis("Joystick Right Stick Y", -0.9f);
		Host.Frame();
		Assert.True(On("(Controller) Earth Background"));
		// Releasing the button parks the group at (300, -200, 0); Fire2 then casts Earth, which
		// spawns an EarthCube clone.
		Host.SetKey(KeyCode.JoystickButton4, false);
		Host.Frame();
		Assert.Equal(new Vector3(300, -200, 0), w.ui.controllerSpellsGroup.localPosition);
		Assert.True(On("(Cursor) Talk") && On("(Cursor) X"));
		Host.SetButton("Fire2", true);
		Host.Frame();
		Assert.NotNull(GameObject.Find("EarthCube(Clone)"));
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void CastAtSpellObjects()
	{
		SpellObjectController s = Wand(o => o.isFlammable = o.isWaterable = o.isAirable = o.isIceable = o.isLightningable = true);
		World.Cast(KeyCode.Alpha1);
		// Fire also parents a Fire Spell clone; the next cast, Water, puts it out.
		Assert.True(s.isOnFire && Alpha == 0.1f && s.transform.Find("Fire Spell(Clone)"));
		World.Cast(KeyCode.Alpha2);
		Assert.True(!s.isOnFire && s.isWet && Alpha == 0.2f);
		World.Cast(KeyCode.Alpha4);
		Assert.True(s.isAired && Alpha == 0.4f);
		World.Cast(KeyCode.Alpha6);
		Assert.True(s.isElectrified && Alpha == 0.6f && s.transform.Find("Sparks(Clone)"));
		World.Cast(KeyCode.Alpha5);
		Assert.True(s.isIced && Alpha == 0.5f);

		// Earth spawns a cube at z 2, between player and object; Air on the cube gives it velocity
		// 5 along z.
		World.Cast(KeyCode.Alpha3);
		GameObject cube = GameObject.Find("EarthCube(Clone)");
		Assert.Equal(new Vector3(0, 0, 2), cube.transform.position);
		World.Cast(KeyCode.Alpha4);
		Assert.Equal(new Vector3(0, 0, 5), cube.GetComponent<Rigidbody>().velocity);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void Carry()
	{
		World.Reset();
		GameObject block = null;
		FirepitController pit = null;
		Host.Build(() => {
			w = World.Rig();
			// The log is a Wood Block on layer 10 with a snapping controller; the pit at z 5 is a
			// trigger with its own spell object.
			block = World.Obj("Log", null, 0, 0, 2);
			block.tag = "Wood Block";
			block.layer = 10;
			World.Add<BoxCollider>(block);
			World.Add<Rigidbody>(block);
			World.Add<SnappingObjectController>(block);
			GameObject p = World.Obj("Fire Pit", null, 0, 0, 5);
			World.Add<BoxCollider>(p).isTrigger = true;
			World.Add<SpellObjectController>(p);
			pit = World.Add<FirepitController>(p);
		});
		Host.Frame();
		Assert.True(On("(Cursor) Interact"));
		// E grabs, 0.2 s of walking carries, E again drops.
		World.Press(KeyCode.E);
		Assert.True(On("(Cursor) Grabbing"));
		Host.SetAxis("Vertical", 1);
		Host.Run(0.2f);
		Host.SetAxis("Vertical", 0);
		World.Press(KeyCode.E);
		float z = block.transform.position.z;
		// The dropped log stays 2 ahead of the player to three decimals, and later walking leaves
		// it where it is.
		Assert.Equal(2, z - w.player.transform.position.z, 3);
		Assert.False(On("(Cursor) Grabbing"));
		Host.SetAxis("Vertical", 1);
		Host.Run(0.2f);
		Host.SetAxis("Vertical", 0);
		Assert.Equal(z, block.transform.position.z);

		// Carried into the pit, the log snaps to (0, 0, 5), turns kinematic, makes the pit
		// flammable and leaves the carry joint.
		World.Press(KeyCode.E);
		Host.SetAxis("Vertical", 1);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(0, 0, 5), block.transform.position);
		Assert.True(block.GetComponent<Rigidbody>().isKinematic && pit.GetComponent<SpellObjectController>().isFlammable);
		Assert.Null(w.controller.itemCarryJoint.connectedBody);
		Assert.False(On("(Cursor) Grabbing"));
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void CheckpointAndDeath()
	{
		World.Reset();
		GameObject spikes = null, lava = null;
		Host.Build(() => {
			w = World.Rig();
			spikes = World.Obj("Spikes");
			spikes.tag = "Harmful";
			World.Add<BoxCollider>(spikes).isTrigger = true;
			lava = World.Obj("Lava");
			lava.tag = "Deadly";
			World.Add<BoxCollider>(lava);
			spikes.transform.position = lava.transform.position = Vector3.one * 50;
		});
		Host.Frame();
		// The banner is still up at 3.9 s and gone by 4.1 s.
		w.canvas.SendMessage("ShowCheckpoint");
		Host.Run(3.9f);
		Assert.True(On("Checkpoint Background") && w.Hud<Text>("Checkpoint Text").enabled);
		Host.Run(0.2f);
		Assert.False(On("Checkpoint Background") || w.Hud<Text>("Checkpoint Text").enabled);

		// Spikes is a Harmful trigger and lava a solid Deadly collider; half a second of diagonal
		// walking first moves the player off the origin.
		foreach (GameObject hazard in new[] { spikes, lava })
		{
			Host.SetAxis("Vertical", 1);
			Host.SetAxis("Horizontal", 1);
			Host.Run(0.5f);
			Host.SetAxis("Vertical", 0);
			Host.SetAxis("Horizontal", 0);
			// One frame of contact resets position and rotation and makes the fade opaque; it
			// holds for at least 0.4 s and clears by 1.6 s.
			hazard.transform.position = w.player.transform.position;
			Host.Frame();
			hazard.transform.position = Vector3.one * 50;
			Assert.Equal(Vector3.zero, w.player.transform.position);
			Assert.Equal(Quaternion.identity, w.player.transform.rotation);
			Assert.Equal(1, Alpha);
			Host.Run(0.4f);
			Assert.Equal(1, Alpha);
			Host.Run(1.2f);
			Assert.Equal(0, Alpha, 3);
		}
	}

	[Fact]
	public void WheelAngles()
	{
		Wand();
		string[] spells = { "Fire", "Water", "Earth", "Air", "Ice", "Lightning" };
		Host.SetKey(KeyCode.JoystickButton5, true);
		// stick degrees just inside each sector's upper edge, then past the last one and centred
		foreach (var (deg, spell) in new[] { (166, "Lightning"), (217, "Ice"), (268, "Air"), (319, "Earth"), (10, "Water"), (61, "Fire"), (66, ""), (-1, "") })
		{
			// -1 centres the stick; otherwise the axes form a unit vector. For example, 166
			// degrees gives about (-0.97, 0.24) and selects Lightning, while 66, past Fire's edge
			// at 61, selects nothing.
			Host.SetAxis("Joystick Right Stick X", deg < 0 ? 0 : Mathf.Cos(deg * Mathf.Deg2Rad));
			Host.SetAxis("Joystick Right Stick Y", deg < 0 ? 0 : Mathf.Sin(deg * Mathf.Deg2Rad));
			Host.Frame();
			foreach (string n in spells)
				Assert.Equal(n == spell, On("(Controller) " + n + " Background"));
		}
	}

	[Fact]
	public void CastNeedsFlagsThatEffectsToggle()
	{
		SpellObjectController s = Wand();
		string[] flags = { "Flammable", "Waterable", "Airable", "Moveable", "Iceable", "Lightningable" };
		GameObject plate = World.Obj("Plate", null, 0, 0, -9);
		World.Add<BoxCollider>(plate).isTrigger = true;
		World.Add<DoSomethingWhenTriggered>(plate).onlyTriggerOnce = false;
		// All six toggles form one effect list on the plate.
		World.Effects(plate, Array.ConvertAll(flags, f => World.Fx(s.gameObject, "Toggle" + f)));
		// Without flags these casts change nothing and run no effect, so Alpha stays 0; Earth,
		// which spawns a cube, is left out.
		foreach (KeyCode k in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6 })
			World.Cast(k);
		Assert.True(Alpha == 0 && !s.isOnFire && !s.isWet && !s.isAired && !s.isIced && !s.isElectrified);

		// Each pass moves the plate onto the player and away; with onlyTriggerOnce false, the
		// first pass turns every flag on and the second turns them off.
		foreach (bool on in new[] { true, false })
		{
			plate.transform.position = Vector3.zero;
			Host.Frame();
			plate.transform.position = new Vector3(0, 0, -9);
			Host.Frame();
			Assert.True(Array.TrueForAll(new[] { s.isFlammable, s.isWaterable, s.isAirable, s.isMoveable, s.isIceable, s.isLightningable }, f => f == on));
		}
	}

	[Fact]
	public void EffectsIndexFromOneAndMinusOneSendsNoArgument()
	{
		World.Reset();
		Host.Build(() => {
			w = World.Rig();
			GameObject plate = World.Obj("Plate");
			World.Add<BoxCollider>(plate).isTrigger = true;
			World.Add<DoSomethingWhenTriggered>(plate);
			GameObject off = World.Obj("Off");
			off.SetActive(false);
			// The plate runs the first list: an argumentless UpdateFadeAmount, Fade(0.5), and
			// Missing sent to an inactive object and to null; the second list, Fade(0.9), never
			// runs.
			World.Effects(plate, new[] { World.Fx(w.canvas, "UpdateFadeAmount"), Fade(0.5f), World.Fx(off, "Missing"), World.Fx(null, "Missing") }, new[] { Fade(0.9f) });
		});
		Host.Frame();
		Assert.Equal(0.5f, Alpha);
		// Only the argumentless send logs a missing receiver.
		Assert.Contains("SendMessage UpdateFadeAmount has no receiver!", Host.Log);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Missing"));
	}

	[Fact]
	public void OnlyTriggerOnce()
	{
		// With onlyTriggerOnce, Fire's effect runs but Water's does not, though the object still
		// gets wet.
		SpellObjectController s = Wand(o => o.isFlammable = o.isWaterable = o.onlyTriggerOnce = true);
		World.Cast(KeyCode.Alpha1);
		World.Cast(KeyCode.Alpha2);
		Assert.True(s.isWet && Alpha == 0.1f);
	}

	[Fact]
	public void IceRefusesFreezeAndLightningUntilFire()
	{
		SpellObjectController s = Wand(o => o.isIceable = o.isLightningable = o.isWaterable = o.isFlammable = true);
		// Water on an iced object runs its effect but leaves it iced.
		World.Cast(KeyCode.Alpha5);
		World.Cast(KeyCode.Alpha2);
		Assert.True(s.isIced && Alpha == 0.2f);
		// While iced, another freeze and lightning run no effect and add no sparks; after Fire,
		// lightning works and the ice is gone.
		World.Cast(KeyCode.Alpha5);
		World.Cast(KeyCode.Alpha6);
		Assert.True(Alpha == 0.2f && !s.isElectrified && !s.transform.Find("Sparks(Clone)"));
		World.Cast(KeyCode.Alpha1);
		World.Cast(KeyCode.Alpha6);
		Assert.True(!s.isIced && s.isElectrified && Alpha == 0.6f);
	}

	[Fact]
	public void DouseKillsFireParticles()
	{
		GameObject fire = null, flames = null, embers = null;
		// The campfire, as the current spell particle, holds playing Flames with a
		// ParticleController and a Deadly Embers child.
		SpellObjectController s = Wand(o => {
			fire = World.Obj("Campfire", o.transform);
			flames = World.Obj("Flames", fire.transform);
			World.Add<ParticleSystem>(flames).Play();
			World.Add<ParticleController>(flames);
			embers = World.Obj("Embers", fire.transform);
			embers.tag = "Deadly";
			o.currSpellParticle = fire;
			o.isWaterable = o.isFlammable = true;
		});
		// Water destroys the embers, stops the flames at playback speed 2, and destroys the
		// campfire between 1.9 and 2.1 s later; destroyed objects test false.
		World.Cast(KeyCode.Alpha2);
		ParticleSystem ps = flames.GetComponent<ParticleSystem>();
		Assert.True(!embers && flames && !ps.isPlaying && ps.playbackSpeed == 2);
		Host.Run(1.9f);
		Assert.True(fire);
		Host.Run(0.2f);
		Assert.False(fire);

		// A fresh Fire particle is doused the same way and is gone within 1 s.
		World.Cast(KeyCode.Alpha1);
		ps = s.currSpellParticle.GetComponent<ParticleSystem>();
		World.Cast(KeyCode.Alpha2);
		Assert.True(ps.playbackSpeed == 2 && ps);
		Host.Run(1f);
		Assert.False(ps);
	}
}
