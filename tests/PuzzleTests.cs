/*
 * Plays each puzzle from start to finish. Scenes are built from boxes, trigger zones, spell
 * targets and NPCs. The player then moves, carries items and casts spells, and the tests check
 * component fields, transforms, sounds and NPC dialogue. Spell n maps to the nth effect list
 * passed to Spell, so Cast(5, ...) runs the fifth list. Npc gives every character the responses
 * "0" to "6", so followupText[0] shows which response index a puzzle picked. Clean closes each
 * full puzzle test by requiring that nothing is carried and that no SendMessage went unhandled.
 */
using System;
using UnityEngine;
using Xunit;
using static World;

public class PuzzleTests
{
	static World w;
	static readonly Effect[] N = new Effect[0];
	static readonly Vector3 Z2 = new Vector3(0, 0, 2);

	/// <summary>
	/// With item true the object gets a solid collider, a Rigidbody and a SnappingObjectController;
	/// with false it gets only a trigger collider, which is what Zone uses.
	/// </summary>
	static GameObject Box(string name, float x, float z, Transform parent = null, bool item = true)
	{
		GameObject go = Obj(name, parent, x, 0, z);
		Add<BoxCollider>(go).isTrigger = !item;
		if (item)
		{
			Add<Rigidbody>(go);
			Add<SnappingObjectController>(go);
		}
		return go;
	}

	static GameObject Zone(string name, float x, float z, Transform parent = null) => Box(name, x, z, parent, false);

	/// <summary>
	/// Creates an inactive child for a part that a controller is expected to switch on later.
	/// </summary>
	static GameObject Off(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent.transform);
		go.SetActive(false);
		return go;
	}

	static Effect[] F(GameObject g, string m, float p = -1) => new[] { Fx(g, m, p) };

	static SpellObjectController Spell(GameObject go, params Effect[][] fx)
	{
		Effects(go, fx);
		return Add<SpellObjectController>(go);
	}

	static DialogueController Npc(string name, int i)
	{
		// Placed at x -30, away from the puzzle props, with each index 3 units further along z.
		DialogueController d = Character(name, new Vector3(-30, 0, i * 3), "Hello.");
		d.responseTextList = Array.ConvertAll("0123456".ToCharArray(),
			c => new DialogueController.ResponseText { textBody = new[] { c + "" } });
		return d;
	}

	// The player steps 2 in front of the target, picks the spell (1 Fire .. 6 Lightning) and casts with Fire2.
	static void Cast(int spell, GameObject at)
	{
		// KeyCode.Alpha1 to Alpha6 follow Alpha0 in order, so Alpha0 + spell gives that number
		// key.
		w.player.transform.position = P(at) - Z2;
		w.player.SendMessage("EnableWand");
		World.Cast(KeyCode.Alpha0 + spell);
	}

	static void Carry(GameObject item, GameObject to)
	{
		// E is pressed from 2 units in front of the item. The player is then moved to 2 in front
		// of the destination, and one frame passes.
		w.player.transform.position = P(item) - Z2;
		Host.Press(KeyCode.E);
		w.player.transform.position = P(to) - Z2;
		Host.Frame();
	}

	/// <summary>
	/// Unlike Carry, this moves the object itself, offset by dx along x, and allows one frame for
	/// triggers to react.
	/// </summary>
	static void Put(GameObject go, GameObject at, float dx = 0)
	{
		go.transform.position = P(at) + new Vector3(dx, 0, 0);
		Host.Frame();
	}

	static Vector3 P(GameObject g) => g.transform.position;

	static bool Played(string clip) => w.sound.audioSource.played.Exists(c => c.name == clip);

	static void Clean()
	{
		// A null connectedBody means the player's carry joint holds nothing.
		Assert.Null(w.controller.itemCarryJoint.connectedBody);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void BeehiveBrewsIntoMead()
	{
		World.Reset();
		GameObject hive = null, bees = null, pit = null, water = null, flagon = null, pot = null;
		CauldronController c = null;
		FlagonController f = null;
		Host.Build(() =>
		{
			w = Rig();
			hive = Box("BeeHive", 0, 3);
			hive.GetComponent<Rigidbody>().isKinematic = true;
			Add<BeeHiveController>(hive);
			SpellObjectController s = Spell(hive, N, F(hive, "SlowTheBees"), N, F(hive, "FallFromTree"),
				F(hive, "FreezeTheBees"), F(hive, "QuickenTheBees"));
			s.isWaterable = s.isAirable = s.isIceable = s.isLightningable = true;
			bees = Obj("Bee Particles", hive.transform);
			Add<ParticleSystem>(bees);
			Add<ConstantRotate>(bees);
			Add<AudioSource>(bees);
			pot = Zone("Cauldron", 0, 9);
			Add<MeshRenderer>(water = Obj("Water", pot.transform));
			Add<WaterContainerController>(pot).isFilled = true;
			c = Add<CauldronController>(pot);
			c.bubbles = Add<ParticleSystem>(Obj("Bubbles", pot.transform));
			c.audioSource = Add<AudioSource>(pot);
			c.waterSound = Clip("bubbling");
			pit = Box("Firepit", 3, 9, null, false);
			Add<AudioSource>(pit);
			Add<PlayOneSound>(pit);
			Spell(pit, F(pit, "FireUp")).isFlammable = true;
			c.cauldronFirepit = Add<FirepitController>(pit);
			flagon = Box("Flagon", -4, -4);
			Add<SpellObjectController>(flagon);
			f = Add<FlagonController>(flagon);
			f.mead = Off("Mead", flagon);
			Add<ParticleSystem>(f.steamParticles = Obj("Steam", flagon.transform));
		});
		Host.Frame();
		ConstantRotate spin = bees.GetComponent<ConstantRotate>();
		ParticleSystem ps = bees.GetComponent<ParticleSystem>();
		// Lightning doubles the bees' spin modifier, and spell 2 returns it to 1. Freezing then
		// pauses the particles and holds the bees' rotation for a full second.
		Cast(6, hive);
		Assert.Equal(2f, spin.rotSpeedModifier);
		Cast(2, hive);
		Assert.Equal(1f, spin.rotSpeedModifier);
		Cast(5, hive);
		float z = bees.transform.eulerAngles.z;
		Host.Run(1);
		Assert.True(ps.isPaused && z == bees.transform.eulerAngles.z);
		// Spell 4 knocks the hive down and puts it on layer 10, after which it is carried into the
		// cauldron.
		Cast(4, hive);
		Assert.Equal(10, hive.layer);
		Carry(hive, pot);
		// Lighting the firepit under the filled cauldron starts the brew. The bees stop emitting
		// and turn red, and the cauldron bubbles with a looping water sound. 2 s later the hive is
		// destroyed and the water's green channel is 0.25.
		Cast(1, pit);
		Host.Frame();
		Assert.True(ps.isPlaying && ps.emissionRate == 0 && ps.colorOverLifetime.color.color.Equals(Color.red));
		Assert.True(c.bubbles.isPlaying && c.audioSource.isPlaying && c.audioSource.loop && c.audioSource.clip == c.waterSound);
		Host.Run(2);
		Assert.True(hive == null);
		Assert.Equal(0.25f, water.GetComponent<MeshRenderer>().material.color.g, 3);
		// Dropping the flagon into the brewed pot fills it with mead, makes it iceable and plays
		// the water spell clip.
		Put(flagon, pot);
		Assert.True(f.isFilled && f.mead.activeSelf && f.spellObjectScript.isIceable && Played("water spell"));
		Assert.True(f.steamParticles.GetComponent<ParticleSystem>().isPlaying);
		Clean();
	}

	[Fact]
	public void TavernFeastReleasesTheKey()
	{
		World.Reset();
		GameObject bird = null, bread = null, plate = null, flagon = null, key = null, hover = null;
		DialogueController owner = null;
		FlagonController f = null;
		PheasantController p = null;
		Host.Build(() =>
		{
			w = Rig();
			owner = Npc("Tavern Owner", 0);
			Add<TavernOwnerController>(owner.transform.parent.gameObject).stepsLeft
				.AddRange(new[] { "roasted pheasant", "bread", "chilled mead" });
			bird = Box("Pheasant", 0, 2);
			bird.layer = 10;
			Add<AudioSource>(bird);
			Add<PlayOneSound>(bird);
			p = Add<PheasantController>(bird);
			p.gobbleSounds = new[] { Clip("gobble"), Clip("gobble") };
			p.pheasantAlive = Obj("Alive", bird.transform);
			p.pheasantRoasted = Box("Pheasant Roasted", 0, 0, bird.transform);
			p.pheasantRoasted.SetActive(false);
			Spell(bird, F(bird, "CatchFire")).isFlammable = true;
			TavernBarController t = Add<TavernBarController>(Zone("Tavern Bar", 6, 6));
			plate = Zone("Plate", 6, 6);
			Add<Rigidbody>(plate);
			Add<SnappingObjectController>(plate);
			PlateController pc = Add<PlateController>(plate);
			pc.drumstick = Off("Drumstick", plate);
			pc.bread = Off("Bread Slice", plate);
			bread = Box("Bread", -6, -6);
			flagon = Box("Flagon", -3, 3);
			f = Add<FlagonController>(flagon);
			f.isFilled = true;
			Add<ParticleSystem>(f.steamParticles = Obj("Steam", flagon.transform));
			f.coldParticles = Off("Cold", flagon);
			Spell(flagon, N, N, N, N, F(flagon, "Chill")).isIceable = true;
			key = t.tavernKey = Box("Tavern Key", 9, 9);
			key.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			Add<KeyController>(key).hoverPoint = (hover = Obj("Hover", null, 9, 2, 9)).transform;
		});
		// t grows by 0.02 per frame, so at most 550 frames pass while waiting for the first gobble
		// one-shot.
		for (float t = 0; GameObject.Find("One shot audio") == null && t < 11; t += 0.02f)
			Host.Frame();
		Assert.Equal("gobble", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
		Host.Press(KeyCode.E);
		// Fire on the live pheasant swaps in the roasted model and removes its Rigidbody within 2
		// s.
		Cast(1, bird);
		Host.Run(2);
		Assert.True(p.pheasantRoasted.activeSelf && !p.pheasantAlive.activeSelf && !bird.GetComponent<Rigidbody>());
		Assert.True(Played("pop"));
		// The roast and the bread are placed on the plate directly. The chilled flagon, placed
		// last, completes the three stepsLeft entries.
		p.pheasantRoasted.transform.position = bread.transform.position = P(plate);
		Host.Frame();
		Cast(5, flagon);
		Assert.True(f.isChilled && f.coldParticles.activeSelf);
		Put(flagon, plate);
		Assert.True(f.isOnBar && flagon.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeAll);
		Assert.Equal("Thanks, boss. Here, take this gem.", owner.followupText[1]);
		// Within 2.1 s the key reaches the hover point, is unfrozen and joins layer 10, and the
		// success clip plays.
		Host.Run(2.1f);
		Assert.True(P(key) == P(hover) && key.layer == 10);
		Assert.True(key.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.None && Played("puzzle success"));
		Clean();
	}

	[Fact]
	public void TavernOwnerCountsWhatIsLeft()
	{
		World.Reset();
		DialogueController d = null;
		Host.Build(() =>
		{
			d = Npc("Tavern Owner", 0);
			Add<TavernOwnerController>(d.transform.parent.gameObject).stepsLeft.AddRange(new[] { "a", "b", "c" });
		});
		Host.Frame();
		Action<string> give = s => d.transform.parent.SendMessage("CompletePuzzleStep", s);
		// An unknown step changes nothing. A repeated step is ignored. Each new step rewrites
		// followupText with the steps still left, and the final step also sets
		// triggerEffectAfterFollowupDialogue.
		give("x");
		Assert.True(d.firstTime);
		Assert.Empty(d.followupText);
		give("b");
		// After b, the remaining steps are listed as "a and c"; once a is in as well, only "c"
		// remains.
		Assert.Equal(new[] { "You got the b!", "Now we just need a and c." }, d.followupText);
		Assert.False(d.firstTime || d.triggerEffectAfterFollowupDialogue);
		give("a");
		give("b");
		Assert.Equal(new[] { "You got the a!", "Now we just need c." }, d.followupText);
		give("c");
		Assert.Equal(new[] { "You got the c! That means we've got a full meal!", "Thanks, boss. Here, take this gem." }, d.followupText);
		Assert.True(d.triggerEffectAfterFollowupDialogue);
	}

	static GameObject sword, chamber, forge, anvil, trough;
	static DialogueController smith;

	/// <summary>
	/// Runs inside Host.Build for both sword tests. The parts are kept in static fields so the
	/// tests can reach them afterwards. The configured Sword asset is registered under
	/// Props/Forge/Sword, so loads of that resource return it.
	/// </summary>
	static void Forge()
	{
		w = Rig();
		smith = Npc("Blacksmith", 1);
		GameObject room = Obj("Forge", null, 0, 0, 6);
		(chamber = Zone("Forge Chamber", 0, 0, room.transform)).transform.localScale = Vector3.one * 2;
		forge = Box("Firepit", 3, 0, room.transform, false);
		Add<AudioSource>(forge);
		Add<PlayOneSound>(forge);
		Add<ParticleController>(Obj("Big Fire", forge.transform));
		// Spell 1 sends FireUp, and spell 4 sends Aired with param 2. The Big Fire child is later
		// expected to have a scale of 2.
		Spell(forge, F(forge, "FireUp"), N, N, F(forge, "Aired", 2)).isFlammable = true;
		Add<FirepitController>(forge);
		(anvil = Zone("Anvil", 0, 12)).transform.localScale = Vector3.one * 2;
		(trough = Zone("Water Trough", 6, 12)).transform.localScale = Vector3.one * 2;
		Obj("Water", trough.transform);
		Add<WaterContainerController>(trough).isFilled = true;
		(sword = Host.Asset("Sword")).tag = "Sword";
		Add<BoxCollider>(sword);
		Add<Rigidbody>(sword);
		Add<SnappingObjectController>(sword);
		SwordController s = Add<SwordController>(sword);
		s.audioSource = Add<AudioSource>(sword);
		s.hammerSound = Clip("clang");
		s.waterSound = Clip("hiss");
		Add<MeshRenderer>(s.blankModel = Obj("Blank", sword.transform));
		Add<MeshRenderer>(s.swordModel = Off("Blade", sword));
		Host.RegisterResource("Props/Forge/Sword", sword);
	}

	[Fact]
	public void OreIsForgedIntoASword()
	{
		World.Reset();
		GameObject ore = null, pick = null;
		OreController o = null;
		Host.Build(() =>
		{
			Forge();
			ore = Obj("Ore", null, -6, 0, 0);
			Add<MeshCollider>(ore).isTrigger = true;
			Obj("Rock", ore.transform);
			o = Add<OreController>(ore);
			o.audioSource = Add<AudioSource>(ore);
			o.pickaxeSound = Clip("pick");
			pick = Box("Pickaxe", -6, -5);
		});
		Host.Frame();
		// Each put on the ore followed by a move 20 away counts as one strike. Three strikes give
		// three swords and three pickaxe sounds, and they remove the ore's collider and its Rock
		// child.
		for (int i = 0; i < 3; i++)
		{
			Put(pick, ore);
			Put(pick, ore, 20);
		}
		GameObject[] swords = GameObject.FindGameObjectsWithTag("Sword");
		Assert.Equal(3, swords.Length);
		Assert.Equal(3, o.audioSource.played.Count);
		Assert.True(!ore.GetComponent<MeshCollider>() && ore.transform.childCount == 0);
		GameObject g = swords[0];
		SwordController s = g.GetComponent<SwordController>();
		// Placed 0.5 off the chamber, the sword snaps to the chamber's position.
		Put(g, chamber, 0.5f);
		Assert.Equal("0", smith.followupText[0]);
		Assert.True(P(g) == P(chamber));
		Cast(1, forge);
		Cast(4, forge);
		Host.Frame();
		Assert.Equal(2, forge.transform.GetChild(0).localScale.x);
		Assert.Equal("1", smith.followupText[0]);
		// Two seconds in the lit, aired forge turn the blank red.
		Host.Run(2);
		Assert.Equal(Color.red, s.blankModel.GetComponent<MeshRenderer>().material.color);
		Put(g, anvil, 0.5f);
		// Three casts of spell 3 at the anvil hammer the blank into the blade model, with one
		// clang each.
		for (int i = 0; i < 3; i++)
			Cast(3, anvil);
		Host.Frame();
		Assert.True(s.isHammered && s.swordModel.activeSelf && !s.blankModel.activeSelf);
		Assert.Equal(3, s.audioSource.played.Count);
		Assert.Equal("2", smith.followupText[0]);
		// Quenching in the trough completes the sword, clears isHot and leaves it at y 0.1.
		Put(g, trough, 0.5f);
		Host.Frame();
		Assert.True(s.complete && !s.isHot && P(g).y == 0.1f);
		Assert.Equal("3", smith.followupText[0]);
		Clean();
	}

	[Fact]
	public void SwordStagesKeepTheirOrder()
	{
		World.Reset();
		GameObject s = null, hammer = null, pot = null;
		Host.Build(() =>
		{
			Forge();
			forge.GetComponent<FirepitController>().isAired = true;
			s = UnityEngine.Object.Instantiate(sword);
			hammer = Zone("Hammer", 20, 0);
			Add<Rigidbody>(hammer);
			pot = Zone("Cauldron", -6, 12);
			Obj("Water", pot.transform);
			Add<WaterContainerController>(pot);
		});
		Host.Frame();
		SwordController c = s.GetComponent<SwordController>();
		Action blow = () => { Put(hammer, s); Put(hammer, s, 20); };
		// Steps taken out of order don't count. Blows before heating, or during it, leave
		// hammeringLeft at 3. An unhammered sword in the trough is neither snapped (x stays 6.5)
		// nor completed. A hot sword isn't taken back into the chamber.
		Put(s, anvil, 0.5f);
		blow();
		Put(s, trough, 0.5f);
		Assert.True(c.hammeringLeft == 3 && !c.complete && P(s).x == 6.5f);
		Put(s, chamber, 0.5f);
		Put(s, anvil);
		blow();
		Assert.True(c.isHeating && c.hammeringLeft == 3);
		Host.Run(2);
		Put(s, chamber, 0.5f);
		Assert.True(c.isHot && P(s) != P(chamber));
		Put(s, trough);
		Host.Frame();
		Assert.True(c.isHot && !c.complete);
		Put(s, anvil);
		blow();
		blow();
		blow();
		Assert.True(c.isHammered);
		// The sword has left the empty pot before FillWater, so filling the pot doesn't complete
		// the sword.
		Put(s, pot);
		Put(s, anvil);
		pot.GetComponent<WaterContainerController>().FillWater();
		Host.Frame();
		Assert.True(c.isHot && !c.complete);
	}

	[Fact]
	public void KeysOpenTheDoorAndTheDrawbridgeBounces()
	{
		World.Reset();
		GameObject flames = null, logs = null, mk = null, tk = null, fk = null, door = null, slots = null, bridge = null, rope = null;
		DialogueController seer = null;
		Host.Build(() =>
		{
			w = Rig();
			(seer = Npc("Seer", 2)).loopConversation = true;
			GameObject fire = Obj("Bonfire", null, 0, 0, 4);
			BonfireController b = Add<BonfireController>(fire);
			b.seer = seer.transform.parent.gameObject;
			Add<ParticleSystem>(flames = Obj("Flames", fire.transform));
			logs = Box("Logs", 0, 0, fire.transform, false);
			Spell(logs, F(fire, "LightBonfire")).isFlammable = true;
			Add<KeyController>(b.mountainKey = mk = Box("Mountain Key", 5, 4));
			Add<KeyController>(tk = Box("Tavern Key", 8, 0));
			Add<KeyController>(fk = Box("Forge Key", 11, 0));
			Add<DoorController>(door = Obj("Door", null, 0, 0, 12));
			slots = Zone("Key Door", 0, -1, door.transform);
			KeyDoorController k = Add<KeyDoorController>(slots);
			k.tavernKeySlot = Obj("T", slots.transform, -1, 1, 0);
			k.forgeKeySlot = Obj("F", slots.transform, 0, 1, 0);
			k.mountainKeySlot = Obj("M", slots.transform, 1, 1, 0);
			DoorController d = Add<DoorController>(bridge = Obj("Drawbridge", null, 20, 0, 20));
			d.isDrawBridge = true;
			d.openedAngle = 80;
			rope = Box("Rope", 20, 16, null, false);
			Spell(rope, F(bridge, "OpenDoor")).isFlammable = true;
		});
		Host.Frame();
		// Lighting the logs lights the bonfire. The flames play, the mountain key moves to layer
		// 10, the logs stop being flammable, and the seer stops looping and is set to trigger its
		// effect after the followup.
		Cast(1, logs);
		Assert.True(mk.layer == 10 && flames.GetComponent<ParticleSystem>().isPlaying && !logs.GetComponent<SpellObjectController>().isFlammable);
		Assert.True(!seer.loopConversation && seer.triggerEffectAfterFollowupDialogue);
		Carry(mk, slots);
		Assert.True(P(mk) == slots.transform.Find("M").position && mk.GetComponent<KeyController>().placedInDoor);
		// The door stays shut until all three keys are in, and each key snaps to its own slot.
		Put(tk, slots);
		Assert.False(door.GetComponent<DoorController>().isOpen);
		Put(fk, slots);
		Assert.True(P(tk) == slots.transform.Find("T").position);
		// The door still reads 0 at 0.9 s and reads 25 by 2.1 s.
		Host.Run(0.9f);
		Assert.Equal(0, door.transform.localEulerAngles.y, 3);
		Host.Run(1.2f);
		Assert.Equal(25, door.transform.localEulerAngles.y, 3);
		// Burning the rope opens the drawbridge: it is between 55 and 70 degrees at 0.5 s and at
		// its openedAngle of 80 by 1.1 s.
		Cast(1, rope);
		Host.Run(0.5f);
		Assert.InRange(bridge.transform.localEulerAngles.y, 55, 70);
		Host.Run(0.6f);
		Assert.Equal(80, bridge.transform.localEulerAngles.y, 3);
		Clean();
	}

	[Fact]
	public void OfficeHelpersHelpTheirCharacters()
	{
		World.Reset();
		GameObject desk = null, screen = null, tray = null, paper = null, note = null, alpaca = null, plate = null, stick = null, bread = null;
		MonitorDeskController m = null;
		PrinterTrayController pt = null;
		DialogueController boss = null, clerk = null, llama = null, waitress = null;
		SmallFoodPlateController sp = null;
		Host.Build(() =>
		{
			w = Rig();
			boss = Npc("Boss", 0);
			clerk = Npc("Clerk", 1);
			llama = Npc("Alpaca Keeper", 2);
			waitress = Npc("Waitress", 3);
			m = Add<MonitorDeskController>(desk = Zone("Desk", 0, 10));
			m.player = w.player;
			m.monitorNPCDialogue = boss.gameObject;
			Add<SpellObjectController>(m.brokenMonitor = Obj("Broken Monitor"));
			screen = Box("Screen", 0, 0, Obj("PCMonitor", null, 0, 0, -6).transform);
			pt = Add<PrinterTrayController>(tray = Zone("Printer Tray", 0, 20));
			pt.printer = Off("Printer", tray);
			pt.dialogue = clerk.gameObject;
			paper = Box("Paper", 4, -6);
			PaperAlpacaController a = Add<PaperAlpacaController>(alpaca = Zone("Alpaca", 8, 10));
			a.player = w.player;
			a.dialogue = llama;
			(note = Box("Paper Note", 8, -6)).layer = 10;
			sp = Add<SmallFoodPlateController>(plate = Zone("Small Plate", 12, 10));
			sp.waitress = waitress.gameObject;
			sp.drumstick = Off("Drumstick", plate);
			sp.bread = Off("Bread Slice", plate);
			stick = Box("drumstick", 12, -6);
			bread = Box("Bread", 14, -6);
		});
		Host.Frame();
		// Each object placed 0.3 off its target snaps onto it and helps the linked NPC, which
		// picks a response: 6 for the boss and 0 for the clerk.
		Put(screen, desk, 0.3f);
		Assert.True(P(screen) == P(desk) && boss.hasBeenHelped);
		Assert.True(m.brokenMonitor.GetComponent<SpellObjectController>().isLightningable && boss.followupText[0] == "6");
		Put(paper, tray, 0.3f);
		Assert.True(P(paper) == P(tray) && clerk.followupText[0] == "0");
		// After 2.6 s the tray is at local x 0.044, the printer is shown and the clerk's dialogue
		// object is switched off.
		Host.Run(2.6f);
		Assert.Equal(0.044f, tray.transform.localPosition.x, 4);
		Assert.True(pt.printer.activeSelf && !clerk.gameObject.activeSelf);
		// The carried note is destroyed at the alpaca, and the keeper is helped with response 0.
		Carry(note, alpaca);
		Host.Frame();
		Assert.True(!note && llama.hasBeenHelped && llama.followupText[0] == "0");
		// The drumstick alone is shown on the plate but doesn't help the waitress. Adding the
		// bread does, with response 1.
		Put(stick, plate);
		Host.Frame();
		Assert.True(!stick && sp.drumstick.activeSelf && !waitress.hasBeenHelped);
		Put(bread, plate);
		Assert.True(sp.bread.activeSelf && waitress.hasBeenHelped && waitress.followupText[0] == "1");
		Assert.True(Played("pop"));
		Clean();
	}
}
