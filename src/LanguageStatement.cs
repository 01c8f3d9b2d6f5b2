/// <summary>
/// The texts of one language file.
/// </summary>
public class LanguageStatement {
	
	public class GameplayTexts
	{
		public MenusTexts menus;
	}
	
	public class MenusTexts
	{
		public MenusGeneral general;
	}
	
	public class MenusGeneral
	{
		public string alert,yes,no;
	}
	
	public class MainMenuTexts
	{
		public MainMenuGeneral general;
		public string[] alerts;
		public string credits;
		/// <summary>
		/// Level names by level id.
		/// </summary>
		public string[] levels;
	}
	
	public class MainMenuGeneral
	{
		public string loading,new_game,continue_game,options_game,full_version,credits,back,music,sfx,language_change,confirm,cancel,start_new_game;
	}
	
	public GameplayTexts gameplay;
	public MainMenuTexts mainmenu;
}
