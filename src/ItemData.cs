/// <summary>
/// One line of ItemData.csv, filled by GameControllerScript.Awake.
/// </summary>
public struct ItemData {
	public int itemNo;
	public int seriesNo;
	public string picFileName;
	public string itemName;
	public string itemDescription;
	public string rarelyty;
	public float posX;
	public float posY;
	public float gapX;
	public float gapY;
	public int prevItemNo;
	public int nextItemNo;
	public int shareRate;
}
