using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the settings, the save list and the cities' save files in Application.persistentDataPath.
/// </summary>
public class SaveManager : MonoBehaviour {
	
	[Serializable]
	public class ConfigStatement
	{
		public string locale;
		public int musicVolume;
		public int sfxVolume;
	}
	
	public SaveListStatement saveListData;
	
	/// <summary>
	/// Reads the stored settings into MainGame; with none stored, MainGame keeps its defaults.
	/// </summary>
	public void claimForConfig()
	{
		ConfigStatement config=read<ConfigStatement>("config.xml");
		if (config!=null)
		{
			MainGame.defaultLocale=config.locale;
			MainGame.defaultMusicVolume=config.musicVolume;
			MainGame.defaultSfxVolume=config.sfxVolume;
		}
	}
	
	/// <summary>
	/// Reads the save list into saveListData; true when it holds at least one save.
	/// </summary>
	public bool claimForSaveList()
	{
		saveListData=read<SaveListStatement>("savelist.xml");
		return saveListData!=null && saveListData.saves!=null && saveListData.saves.Length>0;
	}
	
	public void callSaveList()
	{
		write("savelist.xml",saveListData);
	}
	
	public void callSaveConfig()
	{
		ConfigStatement config=new ConfigStatement();
		config.locale=MainGame.defaultLocale;
		config.musicVolume=MainGame.defaultMusicVolume;
		config.sfxVolume=MainGame.defaultSfxVolume;
		write("config.xml",config);
	}
	
	public void removeSaveFile(string profile)
	{
		string path=filePath(profile+".xml");
		if (File.Exists(path))
			File.Delete(path);
	}
	
	string filePath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath,fileName);
	}
	
	T read<T>(string fileName) where T : class
	{
		string path=filePath(fileName);
		if (!File.Exists(path))
			return null;
		using (FileStream stream=File.OpenRead(path))
			return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
	}
	
	void write<T>(string fileName,T data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream=File.Create(filePath(fileName)))
			new XmlSerializer(typeof(T)).Serialize(stream,data);
	}
}
