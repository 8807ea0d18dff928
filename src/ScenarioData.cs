/// <summary>
/// One story page of ScenarioData.csv, filled by GameControllerScript.Awake.
/// </summary>
public struct ScenarioData {
	public int scenarioNo;
	public string scenarioDate;
	public string scenarioText;
	public int numOfFonts;
}
