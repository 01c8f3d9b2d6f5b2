using UnityEngine;
using System.Text.Json;

/// <summary>
/// The game's state kept across scenes: settings, the city being played and the loaded texts.
/// </summary>
public static class MainGame {
	
	public static string defaultLocale="en_us";
	public static int defaultMusicVolume=75;
	public static int defaultSfxVolume=75;
	
	public static int slotSaving;
	public static string profileSave;
	public static int globalMoney;
	
	public static LanguageStatement locale;
	
	/// <summary>
	/// Loads the texts of defaultLocale from its language file in Resources/Languages.
	/// </summary>
	public static void loadLanguages()
	{
		TextAsset file=(TextAsset)Resources.Load("Languages/"+defaultLocale);
		locale=JsonSerializer.Deserialize<LanguageStatement>(file.text,new JsonSerializerOptions{IncludeFields=true});
	}
	
	/// <summary>
	/// A new city's starting money and date.
	/// </summary>
	public static void setDefault()
	{
		globalMoney=50000;
		TimerManager.day=1;
		TimerManager.month=1;
		TimerManager.year=2015;
	}
}
