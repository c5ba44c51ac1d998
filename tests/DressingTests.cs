/*
 * Builds one scene of rotating, billboarding, floating, flashing and particle props, then advances
 * time and checks their transforms, colors and particle states at set moments. A trigger gate and
 * an interactable lever send effects through ObjectEffects to the rotator and the spell object.
 * RotateSpeedLimits checks the bounds on ConstantRotate's speed modifier.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressingTests
{
	[Fact]
	public void SceneDressing()
	{
		World.Reset();
		World w = null;
		ConstantRotate rot = null;
		GameObject label = null, coin = null, sign = null, spark = null, spell = null;
		Text flash = null;
		Host.Build(() => {
			w = World.Rig();
			World.Add<Camera>(World.Obj("Main Camera"));
			rot = World.Add<ConstantRotate>(World.Obj("Bees", null, 0, 0, -5));
			rot.axis = 1;
			rot.rotateSpeed = 100;
			rot.rotateRight = false;
			label = World.Obj("Label", rot.transform);
			World.Add<FixRotation>(label);
			coin = World.Obj("Coin", null, 5, 1, 5);
			World.Add<SpinAndFloat>(coin).rotateSpeed = 50;
			sign = World.Obj("Sign");
			World.Add<BillboardToCamera>(sign);
			FlashingText ft = World.Add<FlashingText>(World.Obj("Press E"));
			ft.text = flash = World.Add<Text>(ft.gameObject);
			ft.fadeTime = 1;
			ft.startDelay = 0.5f;
			spark = World.Obj("Sparks");
			World.Add<ParticleSystem>(spark);
			World.Add<ParticleController>(spark).selfDestroying = true;
			spell = World.Obj("Fire Spell", World.Obj("Log", null, -4).transform, 0, 2);
			World.Add<BoxCollider>(spell);
			World.Add<ParticleSystem>(spell).Play();
			World.Add<ParticleController>(spell).destroySound = World.Clip("fizzle");
			GameObject gate = World.Obj("Gate", null, 0, 0, 8);
			World.Add<BoxCollider>(gate).isTrigger = true;
			World.Add<DoSomethingWhenTriggered>(gate);
			World.Effects(gate, new[] { World.Fx(rot.gameObject, "ReverseRotation"), World.Fx(spell, "TravelToNewDest") });
			GameObject lever = World.Obj("Lever", null, 0, 0, 2);
			World.Add<BoxCollider>(lever);
			World.Add<Interactable>(lever);
			Effect[] none = { };
			World.Effects(lever, none, none, none, none, none, none, new[] { World.Fx(spell, "KillSystem") });
		});
		// This is set after the build, so the Label child can only get layer 4 through
		// SetLayerRecursively.
		rot.gameObject.SetLayerRecursively(4);
		Host.Frame();
		World.Find(w.root.transform, "Camera").rotation = Quaternion.Euler(0, 90, 0);
		Host.Run(1.48f);
		Assert.True(rot.transform.rotation == Quaternion.Euler(150, 0, 0) && label.transform.rotation == Quaternion.identity);
		Assert.True(label.layer == 4 && sign.transform.rotation == Quaternion.Euler(0, 90, 0));
		Assert.True(coin.transform.rotation == Quaternion.Euler(0, -75, 0));
		Assert.Equal(1.375f, coin.transform.position.y, 3);
		Assert.True(flash.color.a < 0.05f);

		rot.StopRotation();
		// Moving the player into the gate at z 8 and back out, twice, fires the gate's effects
		// twice.
		foreach (float z in new float[] { 8, 0, 8, 0 })
		{
			w.player.transform.position = new Vector3(0, 0, z);
			Host.Frame();
		}
		Host.Run(0.92f);
		Assert.True(rot.transform.rotation == Quaternion.Euler(150, 0, 0) && flash.color.a > 0.95f);
		Assert.InRange(coin.transform.position.y, 1.35f, 1.4f);

		rot.ToggleRotation();
		rot.DoubleSpeed();
		Host.Run(1);
		Assert.True(rot.transform.rotation == Quaternion.Euler(-50, 0, 0) && flash.color.a < 0.05f);
		Assert.True(spell.transform.position == new Vector3(-4, 0, 0));

		// Two halvings take the modifier from 2 down to 0.5.
		rot.HalfSpeed();
		rot.HalfSpeed();
		// E at the lever runs its seventh effect list, KillSystem. That stops the spell's
		// particles, sets playback speed to 2, disables its collider and leaves a one-shot audio
		// object for the fizzle clip.
		Host.Press(KeyCode.E);
		ParticleSystem ps = spell.GetComponent<ParticleSystem>();
		Assert.True(!ps.isPlaying && ps.playbackSpeed == 2 && !spell.GetComponent<BoxCollider>().enabled);
		Assert.NotNull(GameObject.Find("One shot audio"));
		Host.Run(0.98f);
		Assert.True(rot.transform.rotation == Quaternion.Euler(-100, 0, 0) && spell && spark);
		Host.Run(1.1f);
		Assert.True(!spell && !spark);
		Assert.DoesNotContain(Host.Log, l => l.Contains("has no receiver"));
	}

	[Fact]
	public void RotateSpeedLimits()
	{
		World.Reset();
		ConstantRotate r = null;
		Host.Build(() => r = World.Add<ConstantRotate>(World.Obj("Bees")));
		// Without bounds, five doublings would give 32 and eight halvings from 16 would give
		// 0.0625. The asserted 16 and 0.125 are therefore the modifier's upper and lower limits.
		for (int i = 0; i < 5; i++)
			r.DoubleSpeed();
		Assert.Equal(16, r.rotSpeedModifier);
		for (int i = 0; i < 8; i++)
			r.HalfSpeed();
		Assert.Equal(0.125f, r.rotSpeedModifier);
	}
}
