/*
 * Saves six game-state singletons (ship, scores, unlocks, matter, settings and achievements) as
 * separate binary files under Unity's persistent data path. Each save method serializes one type's
 * static instance with BinaryFormatter into its own fixed file and overwrites that file. Each load
 * method deserializes the same file back into that static field. SaveAll and LoadAll call every
 * pair in turn. The files are independent of each other, so the order of those calls carries no
 * dependency. BinaryFormatter only accepts Serializable types, and Ship, Scores and Unlocks are
 * marked that way.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace _Scripts;

public static class SaveAndLoad
{
	/// <summary>
	/// Nothing here catches exceptions, so a save that throws stops every save after it in this
	/// list.
	/// </summary>
	public static void SaveAll()
	{
		SaveAndLoad.SaveShip();
		SaveAndLoad.SaveScore();
		SaveAndLoad.SaveUnlocks();
		SaveAndLoad.SaveMatter();
		SaveAndLoad.SaveSettings();
		SaveAndLoad.SaveAchievements();
	}
	
	/// <summary>
	/// Reads back only the files that exist. A singleton whose file is missing keeps the value it
	/// already holds.
	/// </summary>
	public static void LoadAll()
	{
		SaveAndLoad.LoadShip();
		SaveAndLoad.LoadScore();
		SaveAndLoad.LoadUnlocks();
		SaveAndLoad.LoadMatter();
		SaveAndLoad.LoadSettings();
		SaveAndLoad.LoadAchievements();
	}
	public static void SaveShip()
	{
		BinaryFormatter formatter = new BinaryFormatter();
		// File.Create truncates any existing file, so the previous ship save is replaced, never
		// appended to.
		FileStream stream = File.Create(Application.persistentDataPath + "/ship.s");
		formatter.Serialize(stream, Ship.instance);
		stream.Close();
	}
	
	public static void LoadShip()
	{
		// With no file, as on a first launch, the current instance is left unchanged.
		if(File.Exists(Application.persistentDataPath + "/ship.s"))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using FileStream stream = File.Open(Application.persistentDataPath + "/ship.s", FileMode.Open);
			// The static field now points to a new object. Code still holding the old instance
			// keeps the old data.
			Ship.instance = (Ship)formatter.Deserialize(stream);
			stream.Close();
		}
	}

    public static void SaveScore()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/scores.s");
        formatter.Serialize(stream, Scores.instance);
        stream.Close();
    }

    public static void LoadScore()
    {
        if (File.Exists(Application.persistentDataPath + "/scores.s"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/scores.s", FileMode.Open);
            // The cast must match the type SaveScore wrote, or it throws an InvalidCastException.
            Scores.instance = (Scores)formatter.Deserialize(stream);
            stream.Close();
        }
	}	
	public static void SaveUnlocks()
	{
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream stream = File.Create(Application.persistentDataPath + "/unlocks.s");
		formatter.Serialize(stream, Unlocks.instance);
		stream.Close();
	}
	
	public static void LoadUnlocks()
	{
		if(File.Exists(Application.persistentDataPath + "/unlocks.s"))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using FileStream stream = File.Open(Application.persistentDataPath + "/unlocks.s", FileMode.Open);
			// Replaces the whole Unlocks object, so its unlockedItems list is also a new list.
			Unlocks.instance = (Unlocks)formatter.Deserialize(stream);
			stream.Close();
		}
	}
    public static void SaveMatter()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/matter.s");
        formatter.Serialize(stream, Matter.instance);
        stream.Close();
    }

    public static void LoadMatter()
    {
        if (File.Exists(Application.persistentDataPath + "/matter.s"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/matter.s", FileMode.Open);
            // The field is replaced only after Deserialize returns, so a failed read leaves the
            // previous Matter instance in place.
            Matter.instance = (Matter)formatter.Deserialize(stream);
            stream.Close();
        }
    }
    public static void SaveSettings()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/gsettings.s");
        formatter.Serialize(stream, GSettings.instance);
        stream.Close();
    }

    public static void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/gsettings.s"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/gsettings.s", FileMode.Open);
            GSettings.instance = (GSettings)formatter.Deserialize(stream);
            stream.Close();
        }
    }
    public static void SaveAchievements()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/achievements.s");
        formatter.Serialize(stream, AchievementTracking.instance);
        stream.Close();
	}	
	public static void LoadAchievements()
    {
        if (File.Exists(Application.persistentDataPath + "/achievements.s"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/achievements.s", FileMode.Open);
            // Like the other loads, this uses the file name its save method writes, which is
            // achievements.s.
            AchievementTracking.instance = (AchievementTracking)formatter.Deserialize(stream);
            stream.Close();
        }
    }
}
