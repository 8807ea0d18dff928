// Stand-in for the NGUI widgets the game uses: components that keep what the scripts set (colours,
// texts, sprites, button states) for the start and the tests to read. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1, 1, 1, 1);
}

public class UILabel : UIWidget {
	public string text = string.Empty;
	public Color gradientBottom = new Color(1, 1, 1, 1);
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public string normalSprite;
	public Color defaultColor, hover, pressed, disabledColor;
	/// <summary>The colour the button shows now, set by UpdateColor from its state.</summary>
	public Color color;

	public void UpdateColor(bool instant) {
		color = isEnabled ? defaultColor : disabledColor;
	}
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}
