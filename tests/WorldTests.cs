/*
 * Checks puzzle and world controllers: each test resets the world, builds a scene in Host.Build,
 * advances time and asserts on transforms, particles, materials, audio and spell flags. Spell
 * wires a SpellObjectController's per-index effects to a target, so a cast or a call to
 * IgniteObject, DouseObject, FreezeObject or ElectrocuteObject sends the named message to the
 * controller under test. Indexes 1, 2, 4, 5 and 6 answer fire, water, air, ice and lightning.
 * Pool, Cube and Villager build the recurring puddle, earth cube and turning villager, and Steps
 * counts puzzle-step sounds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class WorldTests
{
	// A spell object whose effect i + 1 sends m[i] to "to".
	static SpellObjectController Spell(GameObject go, GameObject to, params string[] m)
	{
		SpellObjectController s = World.Add<SpellObjectController>(go);
		// Every flag but isMoveable is set, so each of those spells gets through.
		s.isFlammable = s.isWaterable = s.isAirable = s.isIceable = s.isLightningable = true;
		// A null name gives an empty list, so Spell(go, to, null, "Spray") answers water only.
		World.Effects(go, System.Array.ConvertAll(m, x => x == null ? new Effect[0] : new[] { World.Fx(to, x) }));
		return s;
	}

	// A puddle: "Water Death", an iceable "Water Puddle" that fire thaws, a waterfall trigger.
	static T Pool<T>(float x, out SpellObjectController s) where T : PuddleController
	{
		GameObject p = World.Obj("Puddle", null, x);
		T c = World.Add<T>(p);
		c.iceMat = new Material();
		c.waterMat = new Material();
		World.Obj("Water Death", p.transform);
		GameObject w = World.Obj("Water Puddle", p.transform);
		World.Add<BoxCollider>(w).isTrigger = true;
		World.Add<MeshRenderer>(w);
		// On the puddle surface, fire sends UnfreezePuddle and ice sends FreezeOver to the root.
		s = Spell(w, p, "UnfreezePuddle", null, null, null, "FreezeOver");
		World.Add<BoxCollider>(p).isTrigger = true;
		// Falls is the only ParticleSystem under the puddle, the one GetComponentInChildren
		// returns.
		World.Add<ParticleSystem>(World.Obj("Falls", p.transform));
		return c;
	}

	static GameObject Cube(World w, float x, float y = 0, float z = 0) =>
		Object.Instantiate(w.controller.earthCubePrefab, new Vector3(x, y, z), Quaternion.identity);

	static Transform Villager(float z, float size)
	{
		GameObject npc = World.Obj("Villager", null, 0, 0, z);
		// Starts at yaw 90, which CharacterFacesPlayerUntilPushed expects it to return to.
		npc.transform.rotation = Quaternion.Euler(0, 90, 0);
		npc.transform.localScale = Vector3.one * size;
		World.Add<BoxCollider>(npc).isTrigger = true;
		World.Add<Rigidbody>(npc).isKinematic = true;
		World.Add<NPCTurnToFacePlayer>(npc);
		return npc.transform;
	}

	/// <summary>
	/// Number of puzzleStepSuccess plays so far.
	/// </summary>
	static int Steps(World w) => w.sound.audioSource.played.Count(c => c == w.sound.puzzleStepSuccess);

	[Fact]
	public void HairTakesFourSpells()
	{
		World.Reset();
		World w = null; DialogueController d = null; SkinnedMeshRenderer hair = null; NavMeshAgent agent = null;
		GameObject wall = null, legs = null;
		Host.Build(() =>
		{
			w = World.Rig();
			d = World.Character("Stylist", new Vector3(3, 0, 0));
			// Five responses; 1 to 4 read r1 to r4, the followup text each spell should produce in
			// order.
			d.responseTextList = new DialogueController.ResponseText[5];
			for (int i = 1; i < 5; i++)
				d.responseTextList[i].textBody = new[] { "r" + i };
			GameObject npc = d.transform.parent.gameObject;
			// An agent, a path to the chair at (3, 0, 7) and a hobble on the Body child let the
			// test see the stylist walk.
			World.Add<AudioSource>(npc);
			World.Add<PlayOneSound>(npc).sound = World.Clip("snip");
			(agent = World.Add<NavMeshAgent>(npc)).stoppingDistance = 0.1f;
			World.Add<NPCPathing>(npc).target = World.Obj("Chair", null, 3, 0, 7).transform;
			World.Add<NPCHobble>(legs = World.Obj("Body", npc.transform));
			GameObject h = World.Obj("Hair", null, 0, 0, 2);
			World.Add<BoxCollider>(h);
			hair = World.Add<SkinnedMeshRenderer>(h);
			HairController c = World.Add<HairController>(h);
			c.hairNPC = npc;
			c.dialogueObject = d.gameObject;
			c.player = w.player;
			World.Add<SpellObjectController>(wall = World.Obj("Magic Wall"));
			c.magicWalls = new[] { wall };
			// Fire, water, air and lightning reach the hair.
			Spell(h, h, "FlameHair", "WaterHair", null, "AirHair", null, "LightningHair");
		});
		Host.Frame();
		w.player.SendMessage("EnableWand");
		// Casts, lets a frame pass, then checks the followup text and blend shapes 0 to 2
		// together.
		void Cast(KeyCode k, int r, float a, float b, float c)
		{
			World.Cast(k);
			Host.Frame();
			Assert.Equal(("r" + r, a, b, c), (d.followupText[0], hair.GetBlendShapeWeight(0), hair.GetBlendShapeWeight(1), hair.GetBlendShapeWeight(2)));
		}
		// Fire leaves the shapes at 0 but sends the stylist walking with a hobble tween; both have
		// ended by 2.1 s.
		Cast(KeyCode.Alpha1, 1, 0, 0, 0);
		Assert.True(agent.hasPath && legs.GetComponent<iTween>());
		Host.Run(2.1f);
		Assert.False(agent.hasPath || legs.GetComponent<iTween>());
		// Water, air and lightning each set one shape to 100 and zero the rest: shape 0, then 2,
		// then 1.
		Cast(KeyCode.Alpha2, 2, 100, 0, 0);
		Cast(KeyCode.Alpha4, 3, 0, 0, 100);
		Cast(KeyCode.Alpha6, 4, 0, 100, 0);
		// The fourth spell destroys the magic wall and plays puzzleSuccess.
		Assert.True(wall == null);
		Assert.Contains(w.sound.puzzleSuccess, w.sound.audioSource.played);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void WaterFreezesDamsSpraysAndFills()
	{
		World.Reset();
		World w = null; PipePuddleController pipe = null; WaterfallPuddleController fall = null; WaterContainerController tub = null;
		SpellObjectController ps = null, pump = null, jetS = null, tubS = null, torch = null; ParticleSystem stream = null, spray = null;
		Host.Build(() =>
		{
			w = World.Rig();
			stream = World.Add<ParticleSystem>(World.Obj("Water Pipe Particles"));
			// A pipe pool at x 10 and a waterfall pool at x 20.
			pipe = Pool<PipePuddleController>(10, out ps);
			fall = Pool<WaterfallPuddleController>(20, out _);
			GameObject f = World.Obj("Fountain", null, 30);
			WaterFountainController fountain = World.Add<WaterFountainController>(f);
			// Water on the fountain sends Spray; its jet child starts inactive and answers fire
			// and ice.
			pump = Spell(f, f, null, "Spray");
			GameObject jet = fountain.waterColliderObject = World.Obj("Jet", f.transform);
			jet.SetActive(false);
			World.Add<BoxCollider>(jet).isTrigger = true;
			jetS = Spell(jet, f, "Unfreeze", null, null, null, "Freeze");
			spray = fountain.waterParticles = World.Add<ParticleSystem>(World.Obj("Spray", f.transform));
			GameObject t = World.Obj("Trough", null, 40);
			World.Add<BoxCollider>(t).isTrigger = true;
			tub = World.Add<WaterContainerController>(t);
			tub.iceMat = new Material();
			tub.waterMat = new Material();
			World.Add<MeshRenderer>(World.Obj("Water", t.transform)).gameObject.SetActive(false);
			// Fire sends TorchWater, water FillWater and ice FreezeWater to the trough.
			tubS = Spell(t, t, "TorchWater", "FillWater", null, null, "FreezeWater");
			GameObject brand = World.Obj("Torch", null, 50);
			World.Add<BoxCollider>(brand);
			World.Add<Rigidbody>(brand);
			(torch = World.Add<SpellObjectController>(brand)).isWaterable = true;
		});
		Host.Frame();
		Collider ice = pipe.waterPuddle.GetComponent<Collider>();
		Renderer look = pipe.waterPuddle.GetComponent<Renderer>();
		// Freezing hides Water Death, makes the surface solid with the ice material, pauses the
		// stream and gives it a colour gradient; igniting undoes all four.
		ps.FreezeObject();
		Assert.False(pipe.waterDeath.activeSelf || ice.isTrigger || look.sharedMaterial != pipe.iceMat);
		Assert.True(stream.isPaused && stream.colorOverLifetime.color.gradient != null);
		ps.IgniteObject();
		Assert.True(pipe.waterDeath.activeSelf && ice.isTrigger && look.sharedMaterial == pipe.waterMat);
		Assert.True(stream.isPlaying && stream.colorOverLifetime.color.gradient == null);

		// A cube in the waterfall pool raises the surface to 0.3 to 0.5 after 1 s and to 0.8 after
		// 2.1 s, with the falls stopped; once the cube is gone, the surface is back to 0 within
		// 2.2 s.
		GameObject cube = Cube(w, 20);
		Transform y = fall.waterPuddle.transform;
		Host.Run(1);
		Assert.InRange(y.position.y, 0.3f, 0.5f);
		Host.Run(1.1f);
		Assert.Equal(0.8f, y.position.y, 3);
		Assert.False(fall.GetComponentInChildren<ParticleSystem>().isPlaying);
		Object.Destroy(cube);
		Host.Run(2.2f);
		Assert.Equal(0, y.position.y, 3);

		// Water on the pump shows the jet and plays the spray; after a frame, freezing makes the
		// jet solid and pauses the spray, and fire reverses it.
		pump.DouseObject();
		Collider jet = jetS.GetComponent<Collider>();
		Assert.True(jet.gameObject.activeSelf && spray.isPlaying);
		Host.Frame();
		jetS.FreezeObject();
		Assert.False(jet.isTrigger);
		Assert.True(spray.isPaused && spray.colorOverLifetime.color.gradient != null);
		jetS.IgniteObject();
		Assert.True(jet.isTrigger && spray.isPlaying && spray.colorOverLifetime.color.gradient == null);

		// Filled, frozen and thawed, the trough swaps materials; a second Ignite hides the water.
		tubS.DouseObject();
		Renderer r = tub.water.GetComponent<Renderer>();
		tubS.FreezeObject();
		Assert.Same(tub.iceMat, r.sharedMaterial);
		tubS.IgniteObject();
		Assert.True(tub.waterMat == r.sharedMaterial && r.gameObject.activeSelf);
		tubS.IgniteObject();
		Assert.False(r.gameObject.activeSelf);
		// A burning torch entering the trough's trigger ends wet and no longer on fire.
		torch.IgniteObject();
		torch.transform.position = tub.transform.position;
		Host.Frame();
		Assert.True(torch.isWet && !torch.isOnFire);
	}

	[Fact]
	public void GeyserSwapsAndLiftsEarthCube()
	{
		World.Reset();
		World w = null; BoxCollider hurt = null; ParticleSystem p = null; AudioSource a = null;
		Host.Build(() =>
		{
			w = World.Rig();
			GameObject g = World.Obj("Geyser", null, 0, 0, 10);
			(hurt = World.Add<BoxCollider>(g)).isTrigger = true;
			a = World.Add<AudioSource>(g);
			p = World.Add<ParticleSystem>(g);
			GeyserController c = World.Add<GeyserController>(g);
			c.particles = p;
			c.audioSource = a;
			c.playerSound = w.sound;
		});
		(float, float, float, float) P() => (p.main.startLifetime.constant, p.main.startSpeed.constant, p.shape.angle, a.volume);
		// P reads particle lifetime, speed, cone angle and audio volume; at 1 s they hold the
		// quiet values, and by 5.7 s the eruption values hold with the hurt trigger on.
		Host.Run(1);
		Assert.Equal((0.75f, 4f, 15f, 0.5f), P());
		Host.Run(4.7f);
		Assert.Equal((2f, 12f, 2f, 1f), P());
		Assert.True(hurt.enabled);
		// An upturned cube dropped into the jet is lifted, disables the hurt trigger and plays one
		// puzzle step; 4 s later the quiet values return.
		Rigidbody cube = Cube(w, 0, 2, 10).GetComponent<Rigidbody>();
		cube.transform.rotation = Quaternion.Euler(180, 0, 0);
		Host.Run(1);
		Assert.True(cube.velocity.y > 0 && !hurt.enabled && Steps(w) == 1);
		Host.Run(4);
		Assert.Equal((0.75f, 4f, 15f, 0.5f), P());
	}

	[Fact]
	public void CatapultAndBomb()
	{
		World.Reset();
		World w = null; SeesawCatapultController saw = null; GameObject snap = null, end = null;
		GameObject[] bomb = new GameObject[2]; SpellObjectController log = null, barrel = null, b0 = null, far = null;
		Host.Build(() =>
		{
			w = World.Rig();
			saw = World.Add<SeesawCatapultController>(World.Obj("Seesaw Catapult", null, 10));
			World.Add<BoxCollider>(saw.gameObject).isTrigger = true;
			saw.bombSnap = snap = World.Obj("Bomb Snap");
			end = World.Obj("Target", null, 10, 5, 10);
			// Bomb 0 sits on the catapult at (10, 0, 0) and bomb 1 at (0, 0, 2) in front of the
			// player; both have a 1 s fuse.
			for (int i = 0; i < 2; i++)
			{
				GameObject b = bomb[i] = World.Obj("Bomb", null, 10 - 10 * i, 0, 2 * i);
				b.layer = 10;
				World.Add<BoxCollider>(b);
				World.Add<Rigidbody>(b);
				World.Add<AudioSource>(b).clip = World.Clip("fuse");
				World.Add<PlayOneSound>(b).sound = World.Clip("boom");
				BombController c = World.Add<BombController>(b);
				c.fuseTime = 1;
				c.path = new[] { World.Obj("Mid", null, 10, 5, 5).transform, end.transform };
				// Only the first iteration assigns b0, so only bomb 0 gets the fuse effects: fire
				// IgniteFuse, water ExtinguishFuse.
				b0 ??= Spell(b, b, "IgniteFuse", "ExtinguishFuse");
			}
			World.Add<SpellObjectController>(bomb[1]);
			// A flammable log and barrel stand 2 to either side of bomb 1; the barrel is on layer
			// 10.
			GameObject l = World.Obj("Log", null, 2, 0, 2), r = World.Obj("Barrel", null, -2, 0, 2);
			r.layer = 10;
			World.Add<BoxCollider>(l);
			World.Add<BoxCollider>(r);
			(log = World.Add<SpellObjectController>(l)).isFlammable = true;
			(barrel = World.Add<SpellObjectController>(r)).isFlammable = true;
			World.Add<BoxCollider>((far = World.Add<SpellObjectController>(World.Obj("Far Log"))).gameObject);
			far.isFlammable = true;
		});
		Host.Frame();
		Assert.False(snap.activeSelf);
		// After UpdateFanStatus and with a cube on the seesaw, it tilts to 40 degrees within 0.8 s
		// and bomb 0 reaches Target; without the cube it settles at 350.
		saw.UpdateFanStatus();
		GameObject cube = Cube(w, 10);
		Host.Run(0.8f);
		Assert.Equal(40, saw.transform.eulerAngles.x, 1);
		Host.Run(1);
		Assert.Equal(end.transform.position, bomb[0].transform.position);
		Object.Destroy(cube);
		Host.Run(1);
		Assert.Equal(350, saw.transform.eulerAngles.x, 1);

		// Lit, the fuse sound plays; doused, the bomb outlasts its 1 s fuse; relit, it explodes
		// between 0.9 and 1.1 s and emits 80 explosion particles.
		b0.IgniteObject();
		Host.Frame();
		Assert.True(bomb[0].GetComponent<AudioSource>().isPlaying);
		b0.DouseObject();
		Host.Run(1.2f);
		Assert.True(bomb[0] != null);
		b0.IgniteObject();
		Host.Run(0.9f);
		Assert.True(bomb[0] != null);
		Host.Run(0.2f);
		Assert.True(bomb[0] == null);
		Assert.Equal(80, GameObject.Find("Explosion Particles(Clone)").GetComponent<ParticleSystem>().emitted);

		// E fills the carry joint; bomb 1 is then lit, and 1.1 s later the log and barrel are
		// still unlit.
		World.Press(KeyCode.E);
		Assert.NotNull(w.controller.itemCarryJoint.connectedBody);
		bomb[1].GetComponent<SpellObjectController>().IgniteObject();
		Host.Run(1.1f);
		Assert.False(log.isOnFire || barrel.isOnFire);
		// The far log moves 6 to the side. Once an Explodable rock is placed 2.5 ahead and a frame
		// runs, the bomb is gone, the joint is empty, the log and barrel burn, the far log does
		// not, and a one-shot sound plays.
		far.transform.position = bomb[1].transform.position + new Vector3(6, 0, 0);
		GameObject rock = World.Obj("Rock", null, 0, 0, 2.5f);
		rock.tag = "Explodable";
		World.Add<BoxCollider>(rock);
		Host.Frame();
		Assert.True(log.isOnFire && barrel.isOnFire && !far.isOnFire);
		Assert.True(!w.controller.itemCarryJoint.connectedBody && bomb[1] == null);
		Assert.True(GameObject.Find("One shot audio").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void RopesOpenDrawbridgeAndTentaclesRise()
	{
		World.Reset();
		World w = null; DoorController door = null; GameObject arms = null, hit = null;
		SpellObjectController r1 = null, r2 = null, t = null; SkinnedMeshRenderer m = null; TentaclesController c = null;
		Host.Build(() =>
		{
			w = World.Rig();
			GameObject ropes = World.Obj("Ropes");
			DrawbridgeRopesController d = World.Add<DrawbridgeRopesController>(ropes);
			// The moat is a plain PuddleController pool.
			d.moat = Pool<PuddleController>(20, out _);
			(d.drawbridge = door = World.Add<DoorController>(World.Obj("Drawbridge"))).isDrawBridge = true;
			// Fire on either rope sends BreakRope to the ropes controller.
			r1 = Spell(World.Obj("Rope"), ropes, "BreakRope");
			r2 = Spell(World.Obj("Rope"), ropes, "BreakRope");
			d.tentacles = arms = World.Obj("Tentacles");
			arms.SetActive(false);
			World.Add<AudioSource>(arms).clip = World.Clip("rise");
			c = World.Add<TentaclesController>(arms);
			c.iceMaterial = new Material();
			c.tentacleMaterial = new Material();
			c.tentacleCollider = hit = World.Obj("Collider", arms.transform);
			GameObject one = World.Obj("Tentacle", arms.transform);
			m = World.Add<SkinnedMeshRenderer>(one);
			// Fire sends UnFreeze, ice Freeze and lightning Die to the tentacles.
			t = Spell(one, arms, "UnFreeze", null, null, null, "Freeze", "Die");
		});
		Host.Frame();
		// One burnt rope leaves the bridge shut; the second opens it and raises the tentacles with
		// their sound.
		r1.IgniteObject();
		Host.Frame();
		Assert.False(door.isOpen || arms.activeSelf);
		r2.IgniteObject();
		Host.Frame();
		Assert.True(door.isOpen && arms.activeSelf && arms.GetComponent<AudioSource>().isPlaying);
		// After 2 s the bridge yaw is 25 and the rise shape is past 100 with no attack.
		Host.Run(2);
		Assert.Equal(25, door.transform.localEulerAngles.y, 1);
		Assert.True(m.GetBlendShapeWeight(1) > 100 && !c.attacking);
		// Freezing retags the tentacle SpellObject with the ice material; fire restores Harmful
		// and the tentacle material.
		t.FreezeObject();
		Assert.Equal(("SpellObject", c.iceMaterial), (m.tag, m.sharedMaterial));
		t.IgniteObject();
		Assert.Equal(("Harmful", c.tentacleMaterial), (m.tag, m.sharedMaterial));
		// Two lightning strikes a frame apart destroy the collider and drive shape 0 past 100
		// within 1 s.
		t.ElectrocuteObject();
		Host.Frame();
		t.ElectrocuteObject();
		Host.Run(1);
		Assert.True(hit == null && m.GetBlendShapeWeight(0) > 100);
		Assert.Equal(2, Steps(w));
	}

	[Fact]
	public void DragonShootsMeltsStairsAndFalls()
	{
		World.Reset();
		DragonShootingController gun = null; Animator anim = null; Rigidbody crate = null; SkinnedMeshRenderer m = null;
		GameObject fire = null, stairs = null, killer = null, talk = null, wall = null; MeshRenderer torch = null;
		SpellObjectController cool = null;
		Host.Build(() =>
		{
			World.Rig();
			GameObject dragon = World.Obj("Dragon", null, 0, 0, 20);
			dragon.layer = 8;
			World.Add<BoxCollider>(dragon);
			World.Add<Rigidbody>(dragon);
			anim = World.Add<Animator>(dragon);
			anim.stateName = "Base.Dragon Idle";
			AudioSource roar = World.Add<AudioSource>(dragon);
			// Local z -20 brings the shooting trigger back to the origin, and scale 10 covers the
			// player.
			GameObject shooting = World.Obj("Shooting", dragon.transform, 0, 0, -20);
			shooting.layer = 8;
			shooting.transform.localScale = Vector3.one * 10;
			World.Add<BoxCollider>(shooting).isTrigger = true;
			gun = World.Add<DragonShootingController>(shooting);
			gun.animator = anim;
			gun.roarAudio = roar;
			gun.spawnLocation = World.Obj("Mouth", null, 0, 2, 15).transform;
			GameObject ball = gun.projectilePrefab = Host.Asset("Fireball");
			World.Add<Rigidbody>(ball);
			World.Add<BoxCollider>(ball).isTrigger = true;
			World.Add<ParticleSystem>(ball);
			World.Add<AudioSource>(ball);
			World.Add<DragonProjectileController>(ball);
			// The crate sits on the line between the mouth and the player.
			crate = World.Add<Rigidbody>(World.Obj("Crate", null, 0, 2, 8));
			World.Add<BoxCollider>(crate.gameObject);
			stairs = World.Obj("Stairs", null, 6, 2, 15);
			World.Add<MeltingStairsController>(stairs);
			GameObject melt = World.Obj("Stairs_Meltable", stairs.transform);
			m = World.Add<SkinnedMeshRenderer>(melt);
			World.Add<MeshCollider>(melt);
			World.Add<ParticleSystem>(melt);
			// Ice sends Cool to the stairs.
			cool = Spell(melt, stairs, null, null, null, null, "Cool");
			fire = World.Obj("Fire Trigger", null, 0, 0, -5);
			World.Add<BoxCollider>(fire).isTrigger = true;
			DragonFireTrigger ft = World.Add<DragonFireTrigger>(fire);
			ft.target = stairs;
			ft.dragonShootingController = gun;
			DragonController dc = World.Add<DragonController>(dragon);
			dc.shootingController = gun;
			dc.roarAudio = roar;
			dc.animator = anim;
			(dc.dialogue = talk = World.Obj("Dialogue")).SetActive(false);
			dc.exitBlockingWall = wall = World.Obj("Wall");
			dc.turnToFacePlayer = dc.harmfulArea = World.Obj("Harm");
			dc.towerDarkness = World.Obj("Darkness");
			torch = World.Add<MeshRenderer>(World.Obj("Torch", dc.towerDarkness.transform));
			// The Dragon Killer boulder starts at z 30, 10 behind the dragon.
			killer = World.Obj("Boulder", null, 0, 0, 30);
			killer.tag = "Dragon Killer";
			World.Add<BoxCollider>(killer);
		});
		// One Fire trigger fires within 1.1 s; a fireball clone exists at 2.2 s, the crate moves
		// towards the player by 2.7 s, and the clone is gone 2 s later.
		Host.Run(1.1f);
		Assert.Equal("Fire", Assert.Single(anim.triggers));
		Host.Run(1.1f);
		GameObject shot = GameObject.Find("Fireball(Clone)");
		Host.Run(0.5f);
		Assert.True(crate.velocity.z < 0 && shot);
		Host.Run(2);
		Assert.True(shot == null);

		// With the player in the fire trigger, the gun aims at the stairs, which melt within 1.3
		// s: shape 0 at 100, red, Harmful, particles playing; ice returns them to white and
		// SpellObject.
		fire.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal(stairs.transform.position, gun.target);
		Assert.Equal(2, anim.triggers.Count);
		Host.Run(1.3f);
		Assert.Equal((100f, Color.red, "Harmful"), (m.GetBlendShapeWeight(0), m.material.color, m.tag));
		Assert.True(m.GetComponent<ParticleSystem>().isPlaying);
		cool.FreezeObject();
		Assert.Equal((Color.white, "SpellObject"), (m.material.color, m.tag));

		// The boulder goes to the dragon at z 20, back to 30, then to 20 again, for runs of 0.02,
		// 1.02 and 2.02 s.
		for (int i = 0; i < 3; i++)
		{
			killer.transform.position = new Vector3(0, 0, 20 + i % 2 * 10);
			Host.Run(i + .02f);
		}
		// The dragon falls once; the gun is destroyed, the dialogue shows, the exit wall hides and
		// the tower torch fades to alpha 0.
		Assert.Single(anim.triggers, "Fall");
		Assert.True(gun == null && talk.activeSelf && !wall.activeSelf);
		Assert.Equal(0, torch.material.color.a, 3);
	}

	[Fact]
	public void CharacterFacesPlayerUntilPushed()
	{
		World.Reset();
		World w = null; Transform npc = null; SpellObjectController s = null;
		Host.Build(() =>
		{
			w = World.Rig();
			npc = Villager(5, 4);
			s = World.Add<SpellObjectController>(npc.gameObject);
		});
		// With the player 2 in front, it turns to yaw 180; with the player back at the origin, 5
		// away, it returns to 90.
		Host.Run(1);
		w.player.transform.position = new Vector3(0, 0, 3);
		Host.Run(1);
		Assert.Equal(180, npc.eulerAngles.y, 0);
		w.player.transform.position = Vector3.zero;
		Host.Run(1);
		Assert.Equal(90, npc.eulerAngles.y, 0);
		// After a push it stays at 90, even once AllowTurning is sent and the player comes close
		// again.
		s.PushObject(Vector3.right);
		Host.Frame();
		npc.SendMessage("AllowTurning");
		w.player.transform.position = new Vector3(0, 0, 3);
		Host.Run(1);
		Assert.Equal(90, npc.eulerAngles.y, 0);
	}

	// A dam made or gone while iced moves the water only on thaw.
	[Fact]
	public void WaterfallPuddleWaitsForThaw()
	{
		World.Reset();
		World w = null; WaterfallPuddleController fall = null; SpellObjectController s = null;
		Host.Build(() =>
		{
			w = World.Rig();
			fall = Pool<WaterfallPuddleController>(0, out s);
		});
		Host.Frame();
		ParticleSystem p = fall.GetComponentInChildren<ParticleSystem>();
		float Y() => fall.waterPuddle.transform.position.y;
		// Freezing then igniting leaves the falls playing.
		s.FreezeObject();
		s.IgniteObject();
		Assert.True(p.isPlaying);
		// A cube dropped while iced blocks the puddle but leaves the water at 0; thawing raises it
		// to 0.8.
		s.FreezeObject();
		GameObject cube = Cube(w, 0);
		Host.Run(2.1f);
		Assert.True(fall.blocked);
		Assert.Equal(0, Y());
		s.IgniteObject();
		Host.Run(2.1f);
		Assert.Equal(0.8f, Y(), 3);
		// Removing the cube while iced unblocks it but keeps the water at 0.8; thawing drains it
		// to 0 and the falls play again.
		s.FreezeObject();
		Object.Destroy(cube);
		Host.Run(2.1f);
		Assert.False(fall.blocked);
		Assert.Equal(0.8f, Y(), 3);
		s.IgniteObject();
		Host.Run(2.1f);
		Assert.Equal(0, Y(), 3);
		Assert.True(p.isPlaying);
	}

	[Fact]
	public void SmoothAmountOneTurnsFaster()
	{
		World.Reset();
		Transform[] t = new Transform[2];
		Host.Build(() =>
		{
			World.Rig();
			// Two villagers at z 1, with smoothAmount 0 and 1.
			for (int i = 0; i < 2; i++)
				(t[i] = Villager(1, 1)).GetComponent<NPCTurnToFacePlayer>().smoothAmount = i;
		});
		// After 0.1 s the one with 1 has turned more than 10 degrees further.
		Host.Run(0.1f);
		Assert.True(t[1].eulerAngles.y > t[0].eulerAngles.y + 10);
	}

	[Fact]
	public void AutomaticWalkerHobblesOnFirstTrip()
	{
		World.Reset();
		GameObject legs = null;
		Host.Build(() =>
		{
			// With no rig, the walker moves on its own towards the well at z 7, with its Body
			// child at local z 0.5.
			GameObject npc = World.Obj("Walker");
			World.Add<NavMeshAgent>(npc);
			NPCPathing p = World.Add<NPCPathing>(npc);
			p.automaticallyMove = true;
			p.target = World.Obj("Well", null, 0, 0, 7).transform;
			World.Add<NPCHobble>(legs = World.Obj("Body", npc.transform, 0, 0, 0.5f));
		});
		// The first frame starts a hobble tween, and 0.05 s later the Body is still at local z
		// 0.5.
		Host.Frame();
		Assert.NotNull(legs.GetComponent<iTween>());
		Host.Run(0.05f);
		Assert.Equal(0.5f, legs.transform.localPosition.z);
	}
}
