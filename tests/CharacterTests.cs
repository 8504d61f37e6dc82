/*
 * Tests for the cutscene items that control characters and weapons, built from the CutTest
 * helpers. A character is given a weapon, walked, turned to aim and made to shoot, and shots are
 * counted from the text weapons print. The tests check that a ragdoll pauses shooting, that firing
 * and ammo follow the event window, and that a tweened car laps a four-point circuit. They also
 * check that an actor with no controller causes no exception.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Weapon.WeaponID;
using static Xunit.Assert;

public class CharacterTests : CutTest
{
	/// <summary>
	/// Creates an object named n with a RangedWeapon whose private weaponID is set the way a scene
	/// file would set it.
	/// </summary>
	static RangedWeapon Gun(string n, Weapon.WeaponID i = Rifle) => Add<RangedWeapon>(Object(n), ("weaponID", i));
	/// <summary>
	/// Splitting on the phrase gives one more piece than there are matches, so "X fires\nX fires\n"
	/// yields 3 pieces and counts as 2 shots.
	/// </summary>
	int Shots(string n = "Rifle(Clone)") => Output.Split(n + " fires").Length - 1;

	[Fact]
	public void CharacterWeaponWalkAimShoot()
	{
		Add<WeaponAsset>(Object("WA"), ("weapons", new Weapon[] { Gun("Pistol", Pistol), Gun("Rifle") }));
		var g = Object("G", new Vector3(10, 0, 0));
		var hand = Object("RightHand").transform;
		hand.SetParent(g.transform, false);
		g.AddComponent<NavMeshAgent>();
		var an = g.AddComponent<Animator>();
		var rh = g.AddComponent<RagdollHelper>();
		g.AddComponent<CutsceneCharacterController>();
		var c = Cut(9);
		Item<CutsceneCharacterControllerChangeWeapon>(c, 0, ("actor", g), ("weapon", Pistol));
		Item<CutsceneCharacterControllerChangeWeapon>(c, .5f, ("actor", g), ("weapon", Rifle));
		Item<CutsceneCharacterControllerMoveToPoint>(c, 0, ("actor", g), ("target", Object("M", new Vector3(10, 0, 6)).transform));
		Item<CutsceneCharacterControllerAim>(c, 2, ("actor", g), ("aimTarget", Object("T", new Vector3(0, 5, 6)).transform));
		Item<CutsceneCharacterControllerShoot>(c, 2.5f, ("actor", g), ("Duration", 1.5f));
		c.Play();
		// After 1 s of walking toward (10,0,6), the Forward parameter is expected near 3.5, to
		// three digits.
		Run(1); Equal(3.5f, an.GetFloat("Forward"), 3);
		Run(2);
		Equal(new Vector3(10, 0, 6), g.transform.position); Equal(0, an.GetFloat("Forward"));
		// The aim target lies at x = 0 from the point x = 10, so the character should face
		// straight down the −x axis.
		Equal(-1, g.transform.forward.x, 3);
		Equal(1, hand.childCount); Equal(Rifle, hand.GetChild(0).GetComponent<Weapon>().weaponID);
		// The second weapon switch, at 0.5 s, leaves the Rifle in the hand and WeaponID at 2.
		Equal(2, an.GetFloat("WeaponID"));
		int n = Shots();
		rh.ragdolled = true;
		Run(.5f); Equal(n, Shots());
		rh.ragdolled = false;
		// The shoot item runs from 2.5 s to 4.0 s. Once the ragdoll ends at 3.5 s, the last 0.5 s
		// is expected to fire 5 to 7 shots.
		Run(.5f); n = Shots(); InRange(n, 5, 7);
		// At 5 s the shoot window has closed, so the count must not change.
		Run(1); Equal(n, Shots());
	}

	[Fact]
	public void SceneWeaponFire()
	{
		var t = Gun("T");
		var c = Cut(2);
		Item<CutsceneRangedWeaponFire>(c, .5f, ("actor", t.gameObject), ("targetWeapon", t), ("Duration", .5f));
		c.Play();
		// At 0.7 s the fire event, which starts at 0.5 s and lasts 0.5 s, is still running.
		Run(.7f);
		t.WeaponAmmo = 1;
		t.ManualUpdate(.4f);
		// With one round left, the 0.4 s manual update must leave 2 shots in total and an empty
		// magazine.
		Equal(2, Shots("T")); Equal(0, t.WeaponAmmo);
		// One more tenth of a second brings the ammo back to 99.
		Run(.1f); Equal(99, t.WeaponAmmo);
		// After the window has ended, a long manual update adds no shots.
		Run(1); t.ManualUpdate(1); Equal(2, Shots("T"));
	}

	[Fact]
	public void CircuitLoop()
	{
		var w = new Transform[4];
		for (int i = 0; i < 4; i++)
			w[i] = Object("W", new Vector3(i % 3 > 0 ? 20 : 12, 0, i < 2 ? 10 : 18)).transform;
		var car = Object("Car", new Vector3(12, 0, 8));
		var c = Cut(7);
		Item<CutsceneTweenPosition>(c, 0, ("actor", car), ("circuit", Add<CustomWaypointCircuit>(Object("Ci"), ("waypoints", w))), ("speed", 6f), ("Duration", 6.5f));
		c.Play();
		int k = 0;
		// 340 steps of 0.02 s is 6.8 s. At speed 6 for 6.5 s the car covers 39 units, more than
		// the 32-unit lap. k moves on only when the car comes within 1 of the next waypoint in
		// order.
		for (int f = 0; f < 340; f++, PlayerHost.Step(.02f))
			if (Vector3.Distance(car.transform.position, w[k % 4].position) <= 1)
				k++;
		// More than 4 means the car passed all four corners and got back to the first one.
		True(k > 4);
		Null(car.GetComponent<CustomWaypointProgressTracker>());
	}

	[Fact]
	public void NoControllerIgnored()
	{
		var p = Object("P");
		var c = Cut(2);
		Item<CutsceneCharacterControllerChangeWeapon>(c, 0, ("actor", p), ("weapon", Rifle));
		Item<CutsceneCharacterControllerMoveToPoint>(c, 0, ("actor", p), ("target", p.transform));
		Item<CutsceneCharacterControllerAim>(c, 0, ("actor", p), ("aimTarget", p.transform));
		Item<CutsceneCharacterControllerShoot>(c, 0, ("actor", p), ("Duration", 1f));
		c.Play();
		Run(2);
		// The actor P has no character controller, so every item must do nothing rather than
		// throw.
		DoesNotContain("Exception", Output);
	}
}
