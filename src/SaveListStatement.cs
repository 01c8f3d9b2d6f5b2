using System;

/// <summary>
/// The saved cities, as the continue screen lists them.
/// </summary>
[Serializable]
public class SaveListStatement {
	
	[Serializable]
	public struct SaveItem
	{
		public int day;
		public int month;
		public int year;
		public int money;
		public int level_id;
		public string level_name;
		public string profile;
	}
	
	public SaveItem[] saves;
}
