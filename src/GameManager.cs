/// <summary>
/// Holds BuildStyleType, the demo or full choice that Program parses and MainMenu receives.
/// </summary>
public class GameManager {
	
	public enum BuildStyleType {demo,full};
}
