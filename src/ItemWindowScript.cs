/*
 * Fills the item window in two modes. SetItemWindow(-1) turns it into a story reader for the game
 * controller's scenario pages, which PageNextDesc and PagePrevDesc page through PageControll. Any
 * other value shows that item of the current series with its name, sprites, rarity, description,
 * new or duplicate marker, and a share prompt. GetItem reads isBonusON when the window opens, and
 * the next item display here consumes it. HazureLabelOn reveals the duplicate count two seconds
 * after a duplicate item appears.
 */
using UnityEngine;
using System.Collections;

public class ItemWindowScript : MonoBehaviour {

	public GameObject mainCamera;
	public GameObject itemNameLabel;
	public GameObject itemDescLabel;
	public GameObject rareStar;
	public GameObject rareLabel;
	public GameObject itemPic;
	public GameObject itemBase;
	public GameObject bonusMesLabel;
	public GameObject gameController;
	public GameObject shreButton;
	public GameObject pagePrevButton;
	public GameObject pageNextButton;
	public GameObject pageLabel;
	public GameObject newLabel;
	public GameObject numLabel;
	public GameObject itemNameLabel2;

	public bool isBonusON;
	private int itemNo;
	private int currentPage;
	public GameObject[] outline = new GameObject[4];
	/// <summary>
	/// Pool of share prompts; one is picked at random when the share roll succeeds.
	/// </summary>
	private string[] additionalMes = {
		"シェアそれは愛！",
		"友達にシェアしよう！",
		"もちもちをシェア",
		"カワイすぎてシェア",
		"友だちにも見せる",
		"もちぱんをシェア",
		"シェアしない？"
	};

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetItemWindow(int itemNoInSeries) {
		// Stops the picture's GIF playback before the window is refilled.
		itemPic.GetComponent<UniGifTexture> ().Stop ();
		if (itemNoInSeries == -1) {
			shreButton.SetActive (false);
			bonusMesLabel.SetActive (false);
			// The reader opens on the newest unlocked page, capped at MAX_PAGE.
			currentPage = gameController.GetComponent<GameControllerScript> ().numOfGetPage > GameControllerScript.MAX_PAGE ?
				GameControllerScript.MAX_PAGE : gameController.GetComponent<GameControllerScript> ().numOfGetPage;
			PageControll ();
			itemPic.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Image/alien");
			outline [0].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/alien");
			outline [1].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/alien");
			outline [2].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/alien");
			outline [3].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/alien");
			rareStar.GetComponent<UILabel> ().text = string.Empty;
			rareLabel.GetComponent<UILabel> ().text = string.Empty;
			newLabel.SetActive (false);
			numLabel.SetActive (false);
		} else {
			shreButton.SetActive (true);
			bonusMesLabel.SetActive (true);
			pageNextButton.SetActive (false);
			pagePrevButton.SetActive (false);
			pageLabel.SetActive (false);
			itemNameLabel.GetComponent<UILabel> ().text = "◆" + gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].itemName + "◆";
			itemNameLabel2.GetComponent<UILabel> ().text = "◆" + gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].itemName + "◆";
			itemNo = itemNoInSeries;

			// Sprites are named by the 1-based item number padded to three digits: itemNo 6 loads
			// Dots/007 and its base Dots/007_d.
			itemPic.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Dots/" + (itemNo+1).ToString("D3"));
			itemBase.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Dots/" + (itemNo+1).ToString("D3") + "_d");

			Color colorG;
			// R, SR and UR set one to three stars, a rarity label and the name gradient colour.
			// Any other value clears both labels and uses gray.
			if (gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].rarelyty == "R") {
				rareStar.GetComponent<UILabel> ().text = "★";
				rareLabel.GetComponent<UILabel> ().text = "レア";
				colorG = new Color (0.6f, 0.0f, 0.0f, 1.0f);
			} else if (gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].rarelyty == "SR") {
				rareStar.GetComponent<UILabel> ().text = "★★";
				rareLabel.GetComponent<UILabel> ().text = "スーパーレア";
				colorG = new Color (0.6f, 0.0f, 0.6f, 1.0f);
			} else if (gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].rarelyty == "UR") {
				rareStar.GetComponent<UILabel> ().text = "★★★";
				rareLabel.GetComponent<UILabel> ().text = "ウルトラレア";
				colorG = new Color (0.0f, 0.6f, 0.0f, 1.0f);
			} else {
				rareStar.GetComponent<UILabel> ().text = string.Empty;
				rareLabel.GetComponent<UILabel> ().text = string.Empty;
				colorG = new Color (0.5f, 0.5f, 0.5f, 1.0f);
			}
			string tempMess = gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].itemDescription;
			tempMess = tempMess.Replace ("#", "\n");
			itemDescLabel.GetComponent<UILabel> ().text = tempMess;

			// New and duplicate markers are set only outside the collection scene.
			if (mainCamera.GetComponent<MainCameraScript> ().scene == MainCameraScript.SCENE_NAME.COLLECTION) {
				newLabel.SetActive (false);
				numLabel.SetActive (false);
			} else {
				int targetItemNo = gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].itemNo;
				// isHaveItem holds how many copies were already owned. 0 shows the new marker. 2
				// makes this the third copy: the gradient turns black and the count appears after
				// 2 seconds.
				if (gameController.GetComponent<GameControllerScript> ().isHaveItem [targetItemNo] == 0) {
					newLabel.SetActive (true);
					numLabel.SetActive (false);
				} else {
					newLabel.SetActive (false);
					numLabel.SetActive (false);
					colorG = new Color (0.0f, 0.0f, 0.0f, 1.0f);
					int numOfItem = gameController.GetComponent<GameControllerScript> ().isHaveItem [targetItemNo] + 1;
					numLabel.GetComponent<UILabel> ().text = "（ダブり" + numOfItem + "個目）\n\n\n                       ";
					Invoke ("HazureLabelOn", 2.0f);
				}
			}
			itemNameLabel.GetComponent<UILabel> ().gradientBottom = colorG;
			itemNameLabel2.GetComponent<UILabel> ().gradientBottom = colorG;
		}
		bonusMesLabel.GetComponent<UILabel> ().text = "シェアする";
		// A pending bonus hides the share button for this item and is consumed. Otherwise
		// Random.Range(0, 101) returns 0 to 100, so a shareRate of 30 swaps in a random prompt
		// with 31 chances in 101.
		if (itemNoInSeries != -1) {
			if (isBonusON) {
				shreButton.SetActive (false);
				bonusMesLabel.GetComponent<UILabel> ().text = string.Empty;
				isBonusON = false;
			} else if (gameController.GetComponent<GameControllerScript> ().itemDataInSeries [itemNoInSeries].shareRate >= UnityEngine.Random.Range (0, 101)) {
				bonusMesLabel.GetComponent<UILabel> ().text = additionalMes[UnityEngine.Random.Range(0, additionalMes.Length)];
			} 
		} else {
			// Story mode also drops any pending bonus.
			isBonusON = false;
		}
	}

	void HazureLabelOn () {
		numLabel.SetActive (true);
		itemNameLabel2.SetActive (true);
	}

	IEnumerator ViewGifCoroutine()
	{
		// Uses the same three-digit number as the sprites: itemNo 6 loads Prize/007.gif.
		yield return StartCoroutine(itemPic.GetComponent<UniGifTexture>().SetGifFromUrlCoroutine("Prize/" + (itemNo+1).ToString("D3") + ".gif", true));
	}

	public void PageNextDesc () {
		// Paging wraps: next from MAX_PAGE returns to 1, and PagePrevDesc from 1 jumps to
		// MAX_PAGE.
		currentPage = currentPage < GameControllerScript.MAX_PAGE ? currentPage + 1 : 1;
		PageControll ();
	}
	public void PagePrevDesc () {
		currentPage = currentPage > 1 ? currentPage - 1 : GameControllerScript.MAX_PAGE;
		PageControll ();
	}

	void PageControll () {
		// scenarioData is indexed directly by the 1-based page number.
		itemNameLabel.GetComponent<UILabel> ().text = "◆" + gameController.GetComponent<GameControllerScript> ().scenarioData [currentPage].scenarioDate + "◆";
		string tempMess = gameController.GetComponent<GameControllerScript> ().scenarioData [currentPage].scenarioText;
		tempMess = tempMess.Replace ("#", "\n");
		itemDescLabel.GetComponent<UILabel> ().text = tempMess;

		string tempString = string.Empty;
		// Page 1 offers Next only when more than one page is unlocked. Page 153 shows Fin with
		// only Prev. Other pages always offer Prev and offer Next while below numOfGetPage.
		switch (currentPage) {
		case 1:
			if (gameController.GetComponent<GameControllerScript> ().numOfGetPage == 1) {
				pageNextButton.SetActive (false);
				pagePrevButton.SetActive (false);
			}
			else {
				pageNextButton.SetActive (true);
				pagePrevButton.SetActive (false);
			}
			tempString = currentPage.ToString ();
			break;
		case 153:
			pageNextButton.SetActive (false);
			pagePrevButton.SetActive (true);
			tempString = "Fin";
			break;
		default:
			if (currentPage < gameController.GetComponent<GameControllerScript> ().numOfGetPage) {
				pageNextButton.SetActive (true);
				pagePrevButton.SetActive (true);
			} else {
				pageNextButton.SetActive (false);
				pagePrevButton.SetActive (true);
			}
			tempString = currentPage.ToString ();
			break;
		}
		pageLabel.SetActive (true);
		pageLabel.GetComponent<UILabel> ().text = tempString;
	}

}
