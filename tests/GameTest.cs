using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh scene built by the start and empty PlayerPrefs.</summary>
public abstract class GameTest {
	protected readonly GameControllerScript gc;
	protected readonly MainCameraScript cam;
	/// <summary>The game's own PAGE_RATE, kept before the tests fix the draws.</summary>
	protected static readonly int gamePageRate;

	static GameTest() {
		gamePageRate = GameControllerScript.PAGE_RATE;
	}

	protected GameTest() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "capsuletoy-tests");
		PlayerPrefs.DeleteAll();
		GameControllerScript.PAGE_RATE = 0;
		Input.acceleration = new Vector3(0, -1, 0);
		gc = Scene.Build();
		cam = gc.mainCamera.GetComponent<MainCameraScript>();
	}

	protected static void Send(GameObject target, string method, object value = null) {
		Assert.True(target.SendMessage(method, value), method);
		World.Step();
	}

	protected static string Text(GameObject label) { return label.GetComponent<UILabel>().text; }

	protected bool Heard(string clip) { return World.events.Contains("sound " + clip); }

	protected GameObject[] Capsules() {
		return gc.capsulesArea.transform.Cast<Transform>().Select(t => t.gameObject).Where(o => o.name == "Capsule(Clone)").ToArray();
	}

	/// <summary>Pays, takes out the capsule nearest the outlet and opens it.</summary>
	protected void PlayOne() {
		Send(gc.gameObject, "playGame");
		Send(gc.gameObject, "ejectCapsule");
		World.Run(0.5);
		Send(gc.gameObject, "openEjectCapsule");
	}

	protected static bool Shown(string adUnit) {
		return GoogleMobileAds.Api.BannerView.all.Any(b => b.adUnitId == adUnit && b.isShown);
	}
}
