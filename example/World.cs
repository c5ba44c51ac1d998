/*
 * Builds what the engine would load from the game's scene files, for the example and the tests: the
 * player rig with its HUD, characters, spell objects and blank placeholders for the assets that the
 * scripts load from Resources. Call the builders inside Host.Build, so that Awake runs after the fields
 * are set, as when a scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class World
{
	public GameObject root, player, wand, canvas, fade;
	public PlayerController controller;
	public PlayerSoundController sound;
	public MainUI ui;
	public Animator animator;

	static readonly string[] spells = { "Fire", "Water", "Earth", "Air", "Ice", "Lightning" };

	// A new world with the game's layers and the placeholders that Resources.Load returns.
	public static void Reset()
	{
		Host.Reset();
		Host.NameLayer(8, "Dragon");
		Host.NameLayer(10, "Carryable");
		GameObject mark = Host.Asset("QuestionMark");
		Add<RectTransform>(mark);
		Add<Image>(Obj("Question Mark", mark.transform));
		Add<Image>(Obj("Exclamation Mark", mark.transform));
		Host.RegisterResource("Functionality/QuestionMark", mark);
		Host.RegisterResource("Particles/Spell Effects/exti_fire_spell_small", Particles("Fire Spell", true));
		Host.RegisterResource("Particles/Spell Effects/lightning_sparks", Particles("Sparks", false));
		Host.RegisterResource("Particles/Explosion Particles", Particles("Explosion Particles", false));
		for (int i = 1; i <= 4; i++)
			Host.RegisterResource("Bird Sounds/chickensquawk-0" + i, new AudioClip("chickensquawk-0" + i, 0.5f));
	}

	static GameObject Particles(string name, bool controlled)
	{
		GameObject asset = Host.Asset(name);
		Add<ParticleSystem>(asset);
		if (controlled)
			Add<ParticleController>(asset);
		return asset;
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip(name, 1f);
	}

	// The player rig: "player_character(Clone)" holding the player, its camera and the HUD canvas.
	public static World Rig()
	{
		World s = new World();
		s.root = Obj("player_character(Clone)");
		s.player = Obj("CharacterController", s.root.transform);
		s.player.tag = "Player";
		s.wand = Obj("wand", s.player.transform, 0.3f, 0, 0.3f);
		s.wand.SetActive(false);
		Add<BoxCollider>(s.player);
		Add<Rigidbody>(s.player).isKinematic = true;
		s.animator = Add<Animator>(s.player);
		Add<AnimationControl>(s.player);
		Add<WandController>(s.player);
		s.sound = Add<PlayerSoundController>(s.player);
		s.sound.audioSource = Add<AudioSource>(s.player);
		s.sound.talkingSource = Add<AudioSource>(s.player);
		s.sound.puzzleStepSuccess = Clip("puzzle step success");
		s.sound.puzzleSuccess = Clip("puzzle success");
		s.sound.waterSpell = Clip("water spell");
		s.sound.pop = Clip("pop");
		s.sound.talking = Clip("talking");
		s.controller = Add<PlayerController>(s.player);
		s.controller.itemCarryJoint = Add<FixedJoint>(s.player);
		s.controller.walkSpeed = 4f;
		s.controller.turnSpeed = 90f;
		s.controller.reach = 3f;
		s.controller.pushForce = 5f;
		GameObject cube = Host.Asset("EarthCube");
		Add<BoxCollider>(cube);
		Add<Rigidbody>(cube);
		Add<SpellObjectController>(cube).isMoveable = true;
		s.controller.earthCubePrefab = cube;
		Add<Camera>(Obj("Camera", s.root.transform, 0, 1.5f, -3f));
		s.canvas = Obj("HUD", s.root.transform);
		Add<Canvas>(s.canvas);
		s.ui = Add<MainUI>(s.canvas);
		Transform hud = s.canvas.transform;
		foreach (string spell in spells)
		{
			Img("(Keyboard) " + spell, hud);
			Img("(Keyboard) " + spell + " Background", hud);
		}
		for (int i = 1; i <= 6; i++)
			Img("(Keyboard) Number Key " + i, hud);
		Transform group = Obj("Controller Spells", hud, 300, -200).transform;
		s.ui.controllerSpellsGroup = group;
		s.ui.centerOfScreen = Obj("Center", hud).transform;
		foreach (string spell in spells)
		{
			Img("(Controller) " + spell, group);
			Img("(Controller) " + spell + " Background", group);
		}
		foreach (string name in new[] { "Spell Wheel", "(Controller) Left Bumper", "(Controller) Right Bumper",
			"(Cursor) Interact", "(Cursor) Talk", "(Cursor) Grabbing", "(Cursor) X", "(Cursor) E",
			"(Cursor) Wand Active", "(Cursor) Wand Inactive", "Memo Background", "(Controller) More Text",
			"(Keyboard) More Text", "Text Bubble", "(Keyboard) More Text Dialogue",
			"(Controller) More Text Dialogue", "Checkpoint Background", "Portrait", "Portrait Border",
			"Portrait Accessory" })
			Img(name, name.StartsWith("(Controller)") || name == "Spell Wheel" ? group : hud);
		foreach (string name in new[] { "Memo Text 1", "Memo Text 2", "Memo Text 3", "Memo Text 4",
			"Memo Text 5 - Controller", "Memo Text 5 - Keyboard", "Memo Text 6", "Coins (Temp)",
			"Dialogue Textbox", "Checkpoint Text" })
			Add<Text>(Obj(name, hud));
		s.ui.blankPortraitAccessory = new Sprite();
		s.ui.pauseModal = Add<Text>(Obj("Pause Modal", hud));
		s.ui.controlsModal = Add<Text>(Obj("Controls Modal", s.ui.pauseModal.transform));
		s.ui.optionsModal = Add<Text>(Obj("Options Modal", s.ui.pauseModal.transform));
		foreach (string name in new[] { "Resume", "Last Checkpoint", "Options", "Restart", "Quit" })
			Add<Text>(Obj(name, s.ui.pauseModal.transform));
		s.ui.cursor1 = Img("Cursor 1", s.ui.pauseModal.transform);
		s.ui.cursor2 = Img("Cursor 2", s.ui.pauseModal.transform);
		s.ui.cursor3 = Img("Cursor 3", s.ui.pauseModal.transform);
		s.ui.cursor4 = Img("Cursor 4", s.ui.pauseModal.transform);
		s.ui.cursor5 = Img("Cursor 5", s.ui.pauseModal.transform);
		s.ui.cursorMouse = Img("Mouse Cursor", hud);
		s.ui.backgroundColor = Img("Pause Background", hud);
		s.fade = Obj("Fade", hud);
		Add<Image>(s.fade).color = new Color(0, 0, 0, 0);
		s.ui.fadeImage = s.fade;
		return s;
	}

	static Image Img(string name, Transform parent)
	{
		return Add<Image>(Obj(name, parent));
	}

	// A HUD graphic (or any part) by its object's name under the rig.
	public T Hud<T>(string name) where T : Component
	{
		return Find(root.transform, name).GetComponent<T>();
	}

	public static Transform Find(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == name ? child : Find(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	// A character at a place: its body and the child that holds the DialogueController, as in the scenes.
	public static DialogueController Character(string name, Vector3 position, params string[] lines)
	{
		GameObject body = Obj(name);
		body.transform.position = position;
		GameObject talk = Obj("Dialogue", body.transform);
		talk.tag = "Dialogue";
		Add<BoxCollider>(talk).isTrigger = true;
		DialogueController dialogue = Add<DialogueController>(talk);
		dialogue.text = lines;
		dialogue.randomPitch = false;
		return dialogue;
	}

	// ObjectEffects with one sequence per index (1-based when fired); each effect is target, message, param.
	public static ObjectEffects Effects(GameObject go, params Effect[][] sequences)
	{
		ObjectEffects effects = go.GetComponent<ObjectEffects>() ?? Add<ObjectEffects>(go);
		effects.possibleEffects = Array.ConvertAll(sequences, e => new EffectSequence { effects = e });
		return effects;
	}

	public static Effect Fx(GameObject target, string message, float param = -1)
	{
		return new Effect { gameObject = target, message = message, messageParam = param };
	}

	// Holds an axis at 1 for the seconds given, then lets it go for a frame.
	public static void Hold(string axis, float seconds)
	{
		Host.SetAxis(axis, 1);
		Host.Run(seconds);
		Host.SetAxis(axis, 0);
		Host.Frame();
	}

	// Picks a spell with its key, then casts it with Fire2 for one frame.
	public static void Cast(KeyCode spell)
	{
		Host.Press(spell);
		Host.SetButton("Fire2", true);
		Host.Frame();
		Host.SetButton("Fire2", false);
	}

	// Presses a key, then lets the frames run for the seconds given.
	public static void Press(KeyCode key, float seconds = 0)
	{
		Host.Press(key);
		Host.Run(seconds);
	}
}
