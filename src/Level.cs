/*
 * Represents a level as a name, theme index, size and TileData string, and converts it to and from
 * named DataEntry pairs. LevelData produces the pairs, and LevelToString joins them with
 * StaticHolder's two splitters. FromString splits such a string back into pairs for
 * LevelDataToLevel, which passes old saves through SaveManager.Modernize and fills the fields.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
[System.Serializable]
public class Level
{
    public string name = "DefaultLevel";
    public string TileData = "2";
    public int ThemeInt, Width, Height;

    public override string ToString()
    {
        return LevelToString(this);
    }
    public DataEntry[] LevelData()
    {
        return LevelData(this);
    }
    /// <summary>
    /// Entries come out in this order, with the current SaveManager.SaveVersion, so a level rebuilt
    /// from this array is never passed to Modernize.
    /// </summary>
    public static DataEntry[] LevelData(Level level)
    {
        return new DataEntry[]
        {
            new DataEntry("SaveVersion",SaveManager.SaveVersion.ToString()),
            new DataEntry("GameVersion",Application.version),
            new DataEntry("Name", level.name),
            new DataEntry("Theme", level.ThemeInt.ToString()),
            new DataEntry("Size", level.Width + "," + level.Height),
            new DataEntry("TileData", level.TileData)
        };
    }
    public static Level LevelDataToLevel(DataEntry[] levelData)
    {
        Level level = new Level();
        // A missing SaveVersion entry counts as version 0.
        int premoderncheck = 0;
        foreach(DataEntry entry in levelData)
        {
            if(entry.Name == "SaveVersion")
            {
                premoderncheck = int.Parse(entry.Data);
                break;
            }
        }
        if(premoderncheck < SaveManager.SaveVersion)
        {
            levelData = SaveManager.Modernize(levelData, premoderncheck);
        }
        // Names other than Size, Theme, Name and TileData are ignored, and a missing entry leaves
        // the field's default, such as TileData "2" or a width of 0.
        foreach (DataEntry entry in levelData)
        {
            if (entry.Name == "Size")
            {
                // Size is "width,height"; "3,4" gives Width 3 and Height 4.
                level.Width = int.Parse(entry.Data.Split(',')[0]);
                level.Height = int.Parse(entry.Data.Split(',')[1]);
            }
            else if (entry.Name == "Theme")
            {
                level.ThemeInt = int.Parse(entry.Data);
            }
            else if (entry.Name == "Name")
            {
                level.name = entry.Data;
            }
            else if (entry.Name == "TileData")
            {
                level.TileData = entry.Data;
            }
        }
        return level;
    }
    public string LevelToString()
    {
        return LevelToString(this);
    }
    public static string LevelToString(Level level)
    {
        string levelString = "";
        DataEntry[] levelData = LevelData(level);
        bool first = true;
        foreach (DataEntry dataEntry in levelData)
        {
            if (!first)
            {
                levelString += StaticHolder.LevelStringSplitter1;
            }
            else
            {
                first = false;
            }
            levelString += dataEntry.Name + StaticHolder.LevelStringSplitter2 + dataEntry.Data;
        }
        return levelString;
    }
    public static Level FromString(string s)
    {
        DataEntry[] dataEntries = new DataEntry[0];
        // Each piece split on LevelStringSplitter1 must contain LevelStringSplitter2. Only the
        // text between the first and second LevelStringSplitter2 becomes the entry's data.
        foreach(string str in s.Split(StaticHolder.LevelStringSplitter1))
        {
            string[] strArray = str.Split(StaticHolder.LevelStringSplitter2);
            string name = strArray[0];
            string data = strArray[1];
            DataEntry[] newArray = new DataEntry[dataEntries.Length + 1];
            dataEntries.CopyTo(newArray, 0);
            newArray[dataEntries.Length] = new DataEntry(name, data);
            dataEntries = newArray;
        }
        return LevelDataToLevel(dataEntries);
    }
}

[System.Serializable]
public class DataEntry
{
    public string Name, Data;

    public DataEntry(string name, string data)
    {
        Name = name;
        Data = data;
    }
}
