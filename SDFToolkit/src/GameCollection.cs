/*
 * Keeps the set of collected CollectionType values in a text file under the persistent data path.
 * The static constructor loads the file on first use, and each Collect rewrites the whole file.
 * The file is a header line followed by one enum name per line.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameCollection
{
    public const string GameCollectionName = "GameCollection";
    public const string GameCollectionExtension = ".clc";
	private static string savePath;
	private static List<CollectionType> collectList;

	public static string SavePath
	{
		get
		{
			if (savePath == null)
			{
				savePath = Path.Combine(Application.persistentDataPath, $"{GameCollectionName}{GameCollectionExtension}");
			}
			return savePath;
		}
	}

	public static List<CollectionType> Collections => collectList;

    static GameCollection()
    {
        collectList = new List<CollectionType>();
        Load();
    }

	private static void Load()
	{
		Debug.Log($"load game collection");
		if (!File.Exists(SavePath))
		{
			// A missing file is written right away, so it holds at least the header.
			Init();
			SaveToDisk();
			return;
		}
		var lines = File.ReadAllLines(SavePath);
		// Starts at index 1 to skip the header. A line that is not an enum name makes Enum.Parse
		// throw.
		for (int i = 1; i < lines.Length; i++)
		{
			collectList.AddOnce(System.Enum.Parse<CollectionType>(lines[i]));
		}
	}

	private static void Init()
	{
	}

	public static void SaveToDisk()
	{
		List<string> saveList = new List<string>();
		saveList.Add("GAME_COLLECTION");
		foreach (var collect in collectList)
		{
			saveList.Add($"{collect.ToString()}");
		}
		File.WriteAllLines(SavePath, saveList);
	}

	public static void Collect(CollectionType type)
	{
		collectList.AddOnce(type);
		SaveToDisk();
	}
}
