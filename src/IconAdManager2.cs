/*
 * Loads an ad list from Android_textURL, skips its header row and starts on a random row. It loads
 * that row's image and text into the icon, then rotates through the rows every reflashTime
 * seconds. On a failed image download it shows the default image and schedules no further
 * rotation. A tap opens the current row's Android link, or the default one when no rows loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class IconAdManager2 : MonoBehaviour {

	public struct IconData{
		public string text;
		public string iconURL;
		public string iOSURL;
		public string androidURL;
	}
	private List<IconData> iconData = new List<IconData>();
	private int iconNo = -1;
	private int numOfLine = -1;
	private Sprite loadedSprite;
	public string default_iOS_URL;
	public string default_Android_URL;
	public int reflashTime;
	public string iOS_textURL;
	public string Android_textURL;
	public Sprite defaultImage;
	public GameObject iconText;
	public GameObject iconImage;
	// Use this for initialization
	void Start () {
		StartCoroutine ("iconDataLoad");
	}

	// Update is called once per frame
	void Update () {

	}

	IEnumerator iconDataLoad() {
			// Appends a timestamp query parameter so each request URL differs.
			WWW www = new WWW(Android_textURL + "?p=" + DateTime.Now.ToString("yyMMddHHmmssfff"));
		yield return www;
		if (www.error == null) {
			numOfLine = 0;

			StringReader reader = new StringReader(www.text);
			while (reader.Peek() > -1) {
				string line = reader.ReadLine();
				string[] split_data = line.Split (new char[]{ ',' });
				// The first line is skipped as a header, and every later line must hold at least
				// four comma-separated fields.
				if (numOfLine > 0) {
					IconData data;
					data.text = split_data [0];
					data.iconURL = split_data [1];
					data.iOSURL = split_data [2];
					data.androidURL = split_data [3];
					iconData.Add (data);
				}
				numOfLine++;
			}
			// The decrement drops the header: a header plus 2 rows leaves numOfLine at 2, so the
			// start index is 0 or 1.
			numOfLine--;
			if (numOfLine > 0) {
				iconNo = UnityEngine.Random.Range (0, numOfLine);
				StartCoroutine ("iconImageLoad");
			}
		}

	}

	IEnumerator iconImageLoad() {

		WWW www = new WWW(iconData[iconNo].iconURL + "?p=" + DateTime.Now.ToString("yyMMddHHmmssfff"));
		yield return www;
		if (www.error == null) {
			// Releases the previous sprite and texture before replacing them.
			if (loadedSprite != null) {
				Destroy (loadedSprite.texture);
				Destroy (loadedSprite);
			}
			Texture2D texture = www.texture;
			Sprite iconSprite = Sprite.Create(texture,new Rect(0.0f,0.0f,texture.width,texture.height),new Vector2(0.5f,0.5f));
			iconImage.GetComponent<UI2DSprite> ().sprite2D = iconSprite;
			loadedSprite = iconSprite;
			iconImage.SetActive (true);
			iconText.GetComponent<UILabel> ().text = iconData [iconNo].text.Replace ("#", "\n");
			iconText.SetActive (true);
			if (reflashTime > 0) {
				Invoke ("changeIconAD", reflashTime);
			}
		} else {
			// Unlike a successful load, this branch doesn't call Invoke, so the ad stays on the
			// default image.
			iconImage.GetComponent<UI2DSprite> ().sprite2D = defaultImage;
			iconImage.SetActive (true);
			iconText.SetActive (true);
		}

	}

	public void changeIconAD () {
		if (numOfLine > 1) {
			iconNo++;
			// Past the last row the index returns to 0.
			if (iconNo >= numOfLine) {
				iconNo = 0;
			}
			StartCoroutine ("iconImageLoad");
		}
	}

	public void pushIconAD() {
				// numOfLine is -1 after a failed list download and 0 for a header-only list.
				if (numOfLine < 1) {
					Application.OpenURL (default_Android_URL);
				} else {
					Application.OpenURL (iconData [iconNo].androidURL);
				}
	}

}
