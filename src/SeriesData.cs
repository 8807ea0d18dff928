/// <summary>
/// One line of SeriesData.csv, filled by GameControllerScript.Awake.
/// </summary>
public struct SeriesData {
	public int seriesNo;
	public string seriesNameJ;
	public string seriesNameE;
	public string DirectoryName;
	public string machieFileName;
	public string miniMachieFileName;
	public string titleFileName;
	public string backPicFileName;
}
