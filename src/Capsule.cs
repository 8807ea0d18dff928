/*
 * Drives one capsule object: it colours its sprite by kind, flags the animator when it is a bonus
 * capsule, plays impact sounds scaled by collision speed, and spawns particle and sound effects on
 * spawn and on opening. The sound controller is found by name in Awake, so it is set before Start,
 * Update, collisions or the effect methods use it. Opening hands off to the linked GetItem object
 * through showGetItem.
 */
using UnityEngine;

public class Capsule : MonoBehaviour {

	//カプセルの種類たち。
	public enum CAPSULE_KIND {
		NORMAL, RARE, SUPER_RARE, ULTRA_RARE, MACHINE_RARE, COIN_RARE
	}

	//どのカプセルなのか。インスペクタ上で指定する。
	public CAPSULE_KIND capsleKind;

	/// <summary>
	/// Copied to the Animator's isBonusCapsle parameter every frame.
	/// </summary>
	public bool isBonusCapsule;

	//このカプセルを開けた時に表示される親
	public GameObject getItem;

	public Sprite capsuleOrange;
	public Sprite capsuleRed;
	public Sprite capsuleGreen;
	public Sprite capsuleBlue;
	public Sprite capsuleYellow;
	public Sprite capsulePurple;

	public GameObject smokeParticle;

	public GameObject spawnParticle;

	public AudioClip capsuleSpawnSE;
	public AudioClip capsuleOpenSE;
	public AudioClip capsuleHitSE;
	public AudioClip capsuleHit2SE;
	public AudioClip capsuleHit3SE;

	private GameObject soundController;

	void Awake() {
		soundController = GameObject.Find ("SoundController");

	}

	// Use this for initialization
	void Start () {
		// A kind without its own case falls to default and gets the orange sprite, the same as
		// NORMAL.
		switch (capsleKind) {
		case CAPSULE_KIND.NORMAL:
		default:
			this.GetComponent<SpriteRenderer>().sprite = capsuleOrange;
			break;
		case CAPSULE_KIND.RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleRed;
			break;
		case CAPSULE_KIND.SUPER_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsulePurple;
			break;
		case CAPSULE_KIND.ULTRA_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleGreen;
			break;
		case CAPSULE_KIND.MACHINE_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleBlue;
			break;
		case CAPSULE_KIND.COIN_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleYellow;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// Repeated every frame so a change to capsleKind at runtime recolours the capsule right
		// away.
		switch (capsleKind) {
		case CAPSULE_KIND.NORMAL:
		default:
			this.GetComponent<SpriteRenderer>().sprite = capsuleOrange;
			break;
		case CAPSULE_KIND.RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleRed;
			break;
		case CAPSULE_KIND.SUPER_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsulePurple;
			break;
		case CAPSULE_KIND.ULTRA_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleGreen;
			break;
		case CAPSULE_KIND.MACHINE_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleBlue;
			break;
		case CAPSULE_KIND.COIN_RARE:
			this.GetComponent<SpriteRenderer>().sprite = capsuleYellow;
			break;
		}

		if(isBonusCapsule) {
			// The parameter name is spelled isBonusCapsle and must match the Animator controller's
			// parameter exactly.
			this.GetComponent<Animator>().SetBool("isBonusCapsle", true);
		}
		else {
			this.GetComponent<Animator>().SetBool("isBonusCapsle", false);
		}

	}

	public void showSpawnEffect() {
		GameObject starParticles = Instantiate(spawnParticle);
		starParticles.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		starParticles.SetActive (true);
		
		// Every child is activated and moved to the GUI sorting layer so the whole effect draws on
		// that layer.
		for(int i=0; i < starParticles.transform.childCount; i++) {
			GameObject cp = starParticles.transform.GetChild(i).gameObject;
			cp.SetActive(true);
			
			ParticleSystem childPs = cp.GetComponent<ParticleSystem>();
			childPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		}
		
		ParticleSystem rePrefabPs = starParticles.GetComponent<ParticleSystem>();
		rePrefabPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		// Looping systems get the CFX3_AutoStopLoopedEffect and CFX_AutoDestructShuriken
		// components; non-looping ones are left as instantiated.
		if(rePrefabPs != null && rePrefabPs.loop)
		{
			rePrefabPs.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			rePrefabPs.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}

		soundController.GetComponent<SoundController>().playSE(capsuleSpawnSE);
	}


	void OnCollisionEnter2D(Collision2D col) {
		// Contacts under 0.5 on both axes make no sound; otherwise the highest tier reached by
		// either axis picks the clip. For example, a relative velocity of (0.2, 1.0) passes 0.5
		// and 0.9 but not 1.3, so capsuleHitSE plays; (1.4, 0) plays capsuleHit3SE and (0.6, 0.3)
		// plays capsuleHit2SE.
		if(Mathf.Abs(col.relativeVelocity.x) > 0.5f || Mathf.Abs(col.relativeVelocity.y) > 0.5f) {
			if(Mathf.Abs(col.relativeVelocity.x) > 1.3f || Mathf.Abs(col.relativeVelocity.y) > 1.3f) {
				soundController.GetComponent<SoundController>().playSE(capsuleHit3SE);
			}
			else if(Mathf.Abs(col.relativeVelocity.x) > 0.9f || Mathf.Abs(col.relativeVelocity.y) > 0.9f) {
				soundController.GetComponent<SoundController>().playSE(capsuleHitSE);
			}
			else {
				soundController.GetComponent<SoundController>().playSE(capsuleHit2SE);
			}
		}
	}
		

	/// <summary>
	/// Same particle setup as showSpawnEffect, but with the smoke prefab and the open sound.
	/// </summary>
	public void showBombeffect() {
		GameObject smokeParticles = Instantiate(smokeParticle);
		smokeParticles.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		smokeParticles.SetActive (true);
		
		for(int i=0; i < smokeParticles.transform.childCount; i++) {
			GameObject cp = smokeParticles.transform.GetChild(i).gameObject;
			cp.SetActive(true);
			
			ParticleSystem childPs = cp.GetComponent<ParticleSystem>();
			childPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		}
		
		ParticleSystem rePrefabPs = smokeParticles.GetComponent<ParticleSystem>();
		rePrefabPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		if(rePrefabPs != null && rePrefabPs.loop)
		{
			rePrefabPs.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			rePrefabPs.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}

		soundController.GetComponent<SoundController>().playSE(capsuleOpenSE);
	}

	public void showGetItem() {
		// Delegates to the GetItem component on getItem, which must carry one.
		getItem.GetComponent<GetItem>().showGetItem();
	}
}
