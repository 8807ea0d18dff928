using UnityEngine;

public class BackCharFader : MonoBehaviour {

	private float alpha;

	// Use this for initialization
	void Start () {
		alpha = gameObject.GetComponent<SpriteRenderer>().color.a;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fades from 0 up to the alpha the sprite had at Start, over 3 seconds, with the tint fixed
	/// at 0.5 grey.
	/// </summary>
	public void fadeIn() {
		gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", alpha, "time", 3.0f, "onupdate", "charFade", "easetype", iTween.EaseType.linear));
	}

	public void fadeOut() {
		iTween.ValueTo(gameObject, iTween.Hash("from", gameObject.GetComponent<SpriteRenderer>().color.a, "to", 0.0f, "time", 3.0f, "onupdate", "charFade", "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// iTween calls this by name through "onupdate", so a rename stops both fades.
	/// </summary>
	private void charFade(float val) {
		gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
	}
}
