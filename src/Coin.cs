/*
 * Represents a collectable coin whose integer kind picks both its sprite and its value. Start sets
 * the sprite and finds GameController and SoundController by name, so getCoin and showGetEffect
 * rely on Start having run. Collecting credits the value to GameControllerScript, plays the pickup
 * particles and sound at the coin's position, and destroys the coin.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	/// <summary>
	/// Values 0 to 4 are handled; any other value falls back to the yellow sprite and a value of 1.
	/// </summary>
	public int coinKind;

	public Sprite coinYellow;
	public Sprite coinBlue;
	public Sprite coinOrange;
	public Sprite coinPurple;
	public Sprite coinBlack;

	public AudioClip coinGetSE;

	private GameObject gameController;
	private GameObject soundController;

	public GameObject starParticle;

	public GameObject spawnParticle;

	// Use this for initialization
	void Start () {
		switch (coinKind) {
		case 0:
		default:
			this.GetComponent<SpriteRenderer>().sprite = coinYellow;
			break;
		case 1:
			this.GetComponent<SpriteRenderer>().sprite = coinBlue;
			break;
		case 2:
			this.GetComponent<SpriteRenderer>().sprite = coinOrange;
			break;
		case 3:
			this.GetComponent<SpriteRenderer>().sprite = coinPurple;
			break;
		case 4:
			this.GetComponent<SpriteRenderer>().sprite = coinBlack;
			break;
		}

		gameController = GameObject.Find ("GameController");
		soundController = GameObject.Find ("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void getCoin() {



		// Kind 0 gives 1, kind 1 gives 2, kind 2 gives 3, kind 3 gives 5 and kind 4 gives 10; a
		// purple coin (kind 3) calls addCoin(5).
		switch (coinKind) {
		case 0:
		default:
			gameController.GetComponent<GameControllerScript>().addCoin(1);
			break;
		case 1:
			gameController.GetComponent<GameControllerScript>().addCoin(2);
			break;
		case 2:
			gameController.GetComponent<GameControllerScript>().addCoin(3);
			break;
		case 3:
			gameController.GetComponent<GameControllerScript>().addCoin(5);
			break;
		case 4:
			gameController.GetComponent<GameControllerScript>().addCoin(10);
			break;
		}

		// After the value is added, getCoin is called on the controller once per collected coin,
		// whatever its kind.
		gameController.GetComponent<GameControllerScript>().getCoin();
		showGetEffect();
		// The effect is spawned before Destroy is called, using this transform's position.
		Destroy(gameObject);

	}

	/// <summary>
	/// Spawn particles go to the GUI sorting layer; unlike showGetEffect, no sound is played here.
	/// </summary>
	public void showSpawnEffect() {
		GameObject starParticles = Instantiate(spawnParticle);
		starParticles.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		starParticles.SetActive (true);
		
		for(int i=0; i < starParticles.transform.childCount; i++) {
			GameObject cp = starParticles.transform.GetChild(i).gameObject;
			cp.SetActive(true);
			
			ParticleSystem childPs = cp.GetComponent<ParticleSystem>();
			childPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		}
		
		ParticleSystem rePrefabPs = starParticles.GetComponent<ParticleSystem>();
		rePrefabPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		if(rePrefabPs != null && rePrefabPs.loop)
		{
			rePrefabPs.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			rePrefabPs.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}
	}

	public void showGetEffect() {
		GameObject starParticles = Instantiate(starParticle);
		starParticles.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		starParticles.SetActive (true);
		
		for(int i=0; i < starParticles.transform.childCount; i++) {
			GameObject cp = starParticles.transform.GetChild(i).gameObject;
			// Each child is also placed at the coin's position, not only the root.
			cp.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			cp.SetActive(true);
			
			ParticleSystem childPs = cp.GetComponent<ParticleSystem>();
			childPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		}
		
		ParticleSystem rePrefabPs = starParticles.GetComponent<ParticleSystem>();
		rePrefabPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		// Looping systems get the two CFX components added; non-looping ones are left as they are.
		if(rePrefabPs != null && rePrefabPs.loop)
		{
			rePrefabPs.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			rePrefabPs.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}

		soundController.GetComponent<SoundController>().playSE(coinGetSE);


	}
}
