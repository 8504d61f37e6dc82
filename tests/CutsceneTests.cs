/*
 * Tests for CutsceneController and its timeline items. CutTest builds cutscenes and timed items
 * from reflection-set fields. Each test starts with a tagged player, a menu, a HUD and two
 * character objects, then adds a controller that plays on start and hides the HUD. The tests check
 * that hidden UI comes back after Escape or the skip button. They also check one-shot triggers
 * that only the player can fire, caption typing and localisation, the transform-setting events,
 * and which play requests the controller ignores.
 */
using System.Globalization;
using CinemaDirector;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using static Xunit.Assert;

public abstract class CutTest : SceneTest
{
	protected static Cutscene Cut(float d) => Add<Cutscene>(Object("C"), ("Duration", d));
	/// <summary>
	/// Each item becomes a child of the cutscene and fires at time t.
	/// </summary>
	protected static void Item<T>(Cutscene c, float t, params (string, object)[] f) where T : TimelineItem
	{ T i = Add<T>(Object("I"), f); i.transform.SetParent(c.transform); i.firetime = t; }
}

public class CutsceneTests : CutTest
{
	GameObject pl, hud, w1, w2;
	Canvas menu;
	CutsceneController cc;
	Vector3 At = new Vector3(0, 0, 10);
	Cutscene Cur => cc.CurrentCutscene;

	public CutsceneTests()
	{
		(pl = Object("Player")).AddComponent<SphereCollider>();
		pl.tag = "Player";
		(menu = Object("Menu").AddComponent<Canvas>()).gameObject.AddComponent<GameMenu>();
		(hud = Object("HUD")).AddComponent<RectTransform>();
		(w1 = Object("W1")).AddComponent<GTAThirdPersonCharacter>();
		(w2 = Object("W2")).AddComponent<GTAThirdPersonCharacter>();
	}

	/// <summary>
	/// cutsceneOnStart makes the first cutscene play on its own, and the HUD is listed as UI to
	/// hide while it plays.
	/// </summary>
	void Ctl(params Cutscene[] c) => cc = Add<CutsceneController>(Object("CC"), ("cutscenes", c), ("UIToHide", new[] { (RectTransform)hud.transform }), ("cutsceneOnStart", true));
	Cutscene Cap(string k, float d)
	{
		var c = Cut(9);
		// At 10 characters per second, 1 s of typing shows about 10 characters.
		Item<CutscenePrintText>(c, 0, ("_key", k), ("textSpeed", 10f), ("Duration", d));
		return c;
	}
	void Go(Vector3 p) { pl.transform.position = p; Run(.1f); }
	/// <summary>
	/// The HUD, W2 and the menu should all match v, while W1 is always expected inactive. In the
	/// one test that calls this, W1 is destroyed while hidden.
	/// </summary>
	void Shown(bool v) => Equal(new[] { v, v, v, false }, new[] { hud.activeSelf, w2.activeSelf, menu.enabled, w1.activeSelf });

	[Fact]
	public void StartPlayHidesEscapeSkips()
	{
		Ctl(Cut(5));
		Run(.1f);
		NotNull(Cur); Shown(false);
		GameObject.Destroy(w1);
		PlayerHost.PressKey(KeyCode.Escape);
		Run(.1f);
		Null(Cur); Shown(true);
		// No clone of the skipped cutscene may remain in the scene.
		Null(GameObject.Find("C(Clone)"));
	}

	[Fact]
	public void TriggerOnceForPlayerOnly()
	{
		PlayerPrefs.SetInt("CurQuest", 1);
		Ctl(Cut(.5f));
		Add<CutsceneStartOnTrigger>(Object("T", At)).gameObject.AddComponent<SphereCollider>().isTrigger = true;
		// O is a collider without the Player tag, and standing in the trigger it must not start
		// the cutscene.
		Object("O", At).AddComponent<SphereCollider>();
		Run(.1f); Null(Cur);
		Go(At); NotNull(Cur);
		Run(1);
		// The 0.5 s cutscene is over by now, and leaving and re-entering the trigger does not
		// start it again.
		Go(Vector3.zero); Go(At); Null(Cur);
	}

	[Fact]
	public void Captions()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		Ctl(Cap("cutscene_trigger", 1.5f));
		Run(1);
		var ui = GameObject.FindObjectOfType<CutsceneUI>();
		var tx = ui.GetComponentsInChildren<Text>()[0];
		Equal("CutsceneUI(Clone)", ui.name);
		// About one second at 10 characters per second allows 9 to 11 characters of the Russian
		// caption.
		InRange(tx.text.Length, 9, 11); StartsWith("Засада на", tx.text);
		// The text is cleared after its 1.5 s, but the 9 s cutscene is still current until the
		// skip button is pressed.
		Run(1.2f); Equal("", tx.text); NotNull(Cur);
		ui.SkipButton_OnClick();
		// False(ui) relies on Unity's destroyed-object check, so the caption UI must be gone.
		Run(.1f); Null(Cur); False(ui);
	}

	[Fact]
	public void TransformEvents()
	{
		var c = Cut(9);
		var m = Object("M", At).transform;
		m.rotation = Quaternion.Euler(0, 90, 0);
		var a = Object("A");
		Item<SetPositionToTransform>(c, 0, ("actor", a), ("target", m));
		Item<SetRotationToTransform>(c, 0, ("actor", a), ("target", m));
		Item<SetPlayerPositionToTransform>(c, 0, ("target", m));
		Item<SetPlayerRotationToTransform>(c, 0, ("target", m));
		Ctl(c);
		Run(.5f);
		foreach (var t in new[] { a.transform, pl.transform })
			Equal((m.position, m.rotation), (t.position, t.rotation));
	}

	[Fact]
	public void DroppedRequestsNewUI()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		Ctl(Cap("nokey", 9), Cap("cutscene_trigger", 9));
		Run(1);
		var first = Cur;
		// A request made while a cutscene is playing is ignored.
		cc.PlayCutscene(1); Same(first, Cur);
		cc.SkipCutscene();
		Run(.1f);
		// Only two cutscenes are registered, so index 2 plays nothing.
		cc.PlayCutscene(2); Null(Cur);
		cc.PlayCutscene(1);
		Run(3);
		// A missing key prints as the raw key. With German selected, the known key falls back to
		// its English text.
		Contains("] nokey", Output);
		Contains("] An ambush at the warehouse!", Output);
	}
}
