/// <summary>
/// Serializable holder of the wife's lines as a string array.
/// </summary>
[System.Serializable]
public class Dialogues {
	public string[] WifeDialogues;
}
