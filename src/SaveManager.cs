/*
 * Stores, lists and deletes levels by name inside a folder. On WebGL each level string lives in
 * PlayerPrefs under "[Folder]Name", and a name list for the folder is kept under "[FOLDER]Folder"
 * as names joined by ';'. Elsewhere each level is a .dat text file under
 * persistentDataPath/levels/Folder with one "Name: Data" line per entry. Loading turns lines back
 * into entries for Level.LevelDataToLevel, and files detected as old binary saves are read through
 * BinaryFormatter with a binder that maps only Level.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Diagnostics;

public static class SaveManager
{
    /// <summary>
    /// Compared with a save's SaveVersion entry in Level.LevelDataToLevel to decide whether
    /// Modernize runs.
    /// </summary>
    public static int SaveVersion;

    public static string[] LocalLevelNames(string Folder = "EditorLevels")
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WebGLPlayer:
                string PlayerPrefsString = PlayerPrefs.GetString("[FOLDER]" + Folder, "");
                if (PlayerPrefsString != "")
                {
                    // The list is whatever AlterLevelNamesForWebGL last stored; an empty string
                    // means no levels.
                    return PlayerPrefsString.Split(';');
                }
                else
                {
                    return new string[0];
                }
            default:
                // CreateDirectory does nothing if the folder exists, so listing an unused folder
                // returns an empty array.
                Directory.CreateDirectory(Application.persistentDataPath + "/levels/" + Folder);
                string[] strings = Directory.GetFiles(Application.persistentDataPath + "/levels/" + Folder + "/", "*.dat", SearchOption.TopDirectoryOnly);
                string[] levels = new string[strings.Length];
                int start = (Application.persistentDataPath + "/levels/" + Folder + "/").Length;
                for (int i = 0; i < strings.Length; i++)
                {
                    // Strips the folder prefix and the ".dat" suffix;
                    // ".../levels/EditorLevels/castle.dat" yields "castle". This relies on
                    // GetFiles returning paths that begin with the exact prefix it was given.
                    int differenceFromPath = strings[i].Length - start - ".dat".Length;
                    levels[i] = strings[i].Substring(start, differenceFromPath);
                }
                return levels;
        }
    }
    public static void SaveLocal(string Name, Level level, string Folder = "EditorLevels")
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WebGLPlayer:
                UnityEngine.Debug.Log("Saved level: " + level.ToString() + "\n to: " + Folder + "as" + Name);
                // The level string is stored under the key "[" + Folder + "]" + Name, so levels of the
                // same name in two folders stay apart.
                PlayerPrefs.SetString("[" + Folder + "]" + Name, level.ToString());
                PlayerPrefs.Save();
                AlterLevelNamesForWebGL(Name, Folder);
                break;
            default:
                UnityEngine.Debug.Log("Saved level: " + level.ToString() + "\n to: " + Application.persistentDataPath + "/" + Folder + "/" + Name + ".dat");
                Directory.CreateDirectory(Application.persistentDataPath + "/levels/" + Folder);

                // The file name comes from the Name argument, not from level.name.
                string loc = Application.persistentDataPath + "/levels/" + Folder + "/" + Name + ".dat";
                FileStream file;

                if (File.Exists(loc))
                {
                    file = File.OpenWrite(loc);
                }
                else
                {
                    file = File.Create(loc);
                }


                // The FileStream is only used to make sure the file exists; it is closed before
                // writing.
                file.Close();

                // A StreamWriter opened on a path overwrites the file, so older, longer contents
                // do not linger.
                StreamWriter sw = new StreamWriter(loc);
                foreach (DataEntry dataEntry in Level.LevelData(level))
                {
                    // The ": " separator here is what LoadLocal splits on.
                    sw.WriteLine(dataEntry.Name + ": " + dataEntry.Data);
                }
                sw.Close();
                break;
        }
    }
    public static Level LoadLocal(string Name, string Folder = "EditorLevels")
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WebGLPlayer:
                // On WebGL the stored value is the splitter-joined form from Level.ToString, so it
                // is parsed with FromString rather than line by line.
                return Level.FromString(PlayerPrefs.GetString("[" + Folder + "]" + Name, ""));
            default:
                Directory.CreateDirectory(Application.persistentDataPath + "/levels/" + Folder);

                string loc = Application.persistentDataPath + "/levels/" + Folder + "/" + Name + ".dat";
                FileStream file;

                if (File.Exists(loc))
                {
                    file = File.OpenRead(loc);
                }
                else
                {
                    // A missing file logs an error and returns null, so callers must handle null.
                    UnityEngine.Debug.LogError("File not found");
                    return null;
                }

                file.Close();

                DataEntry[] dataEntries = new DataEntry[0];
                StreamReader sr;
                sr = new StreamReader(loc);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Only the first ": " separates name from data; the rest is rejoined. "Name:
                    // a: b" gives name "Name" and data "a: b".
                    string[] s = line.Split(": ");
                    string name = s[0];
                    string data = "";
                    for (int i = 1; i < s.Length; i++)
                    {
                        if (i != 1)
                            data += ": ";
                        data += s[i];
                    }
                    DataEntry[] newArray = new DataEntry[dataEntries.Length + 1];
                    dataEntries.CopyTo(newArray, 0);
                    newArray[dataEntries.Length] = new DataEntry(name, data);
                    dataEntries = newArray;
                }
                sr.Close();
                // A file that starts with a NUL byte, as a BinaryFormatter stream does, is treated as an
                // old binary save.
                if(dataEntries.Length > 0 && dataEntries[0].Name.StartsWith('\0'))
                {
                    // Legacy levels
                    UnityEngine.Debug.Log("Pre 0.2.4 Save");

                    // The file is reread from the start as a binary stream, and the text entries
                    // parsed above are discarded.
                    using (file = File.OpenRead(loc))
                    {

                        BinaryFormatter bf = new BinaryFormatter();
                        // Any type the binder is asked for other than Level makes Deserialize
                        // throw SerializationException.
                        bf.Binder = new LegacyLevelBinder();

                        Level level = (Level)bf.Deserialize(file);

                        // Converting through LevelData stamps the current SaveVersion, so the
                        // legacy level skips Modernize.
                        dataEntries = level.LevelData();
                    }
                }
                Level lvl = Level.LevelDataToLevel(dataEntries);
                UnityEngine.Debug.Log("Loaded level: " + Level.LevelToString(lvl));
                return lvl;
        }
    }
    public static void DeleteLocal(string Name, string Folder = "EditorLevels")
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WebGLPlayer:
                PlayerPrefs.DeleteKey("[" + Folder + "]" + Name);
                PlayerPrefs.Save();
                AlterLevelNamesForWebGL(Name, Folder, true);
                break;
            default:
                Directory.CreateDirectory(Application.persistentDataPath + "/levels/" + Folder);
                string loc = Application.persistentDataPath + "/levels/" + Folder + "/" + Name + ".dat";
                // Deleting a missing file logs an error and returns before the success log.
                if (File.Exists(loc))
                {
                    File.Delete(loc);
                }
                else
                {
                    UnityEngine.Debug.LogError("File not found to remove: " + Name + " from " + Folder);
                    return;
                }
                UnityEngine.Debug.Log("Deleted level : " + Name + " from " + Folder);
                break;
        }
    }
    /// <summary>
    /// Rewrites the WebGL name list for folder, adding Name when remove is false and dropping every
    /// copy of Name when it is true.
    /// </summary>
    public static void AlterLevelNamesForWebGL(string Name, string folder, bool remove = false)
    {
        string[] names = LocalLevelNames(folder);
        string data = "";
        if (!remove)
        {
            bool nameinlist = false;
            foreach (string s in names)
            {
                nameinlist = nameinlist || s == Name;
                data += s;
                data += ";";
            }
            // Each kept name was followed by ';'. If Name was already listed, the trailing ';' is
            // trimmed: "a;b;" becomes "a;b". Otherwise Name is appended: "a;b;" plus "c" gives
            // "a;b;c", and an empty list gives just "c".
            if (nameinlist)
            {
                data = data.Substring(0, data.Length - 1);
            }
            else
            {
                data += Name;
            }
        }
        else
        {
            foreach (string s in names)
            {
                if (s != Name)
                {
                    data += s;
                    data += ";";
                }
            }
            // Trims the trailing ';' left by the loop; removing the only name leaves an empty
            // string.
            if (data.Length > 0)
            {
                data = data.Substring(0, data.Length - 1);
            }
        }
        UnityEngine.Debug.Log("SET: [FOLDER]" + folder + " TO " + data);
        PlayerPrefs.SetString("[FOLDER]" + folder, data);
        PlayerPrefs.Save();
    }
    public static void OpenLevelFolder()
    {
        // UseShellExecute lets the operating system open the folder path with its default handler.
        Process.Start(new ProcessStartInfo(Application.persistentDataPath + "/levels/") { UseShellExecute = true });
    }
    /// <summary>
    /// Receives entries whose SaveVersion is lower than the current one; it logs that version and
    /// returns the entries unchanged.
    /// </summary>
    public static DataEntry[] Modernize(DataEntry[] levelData, int SaveVersion)
    {
        UnityEngine.Debug.Log(SaveVersion);
        return levelData;
    }

    private sealed class LegacyLevelBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Only a type name equal to Level's full name is accepted.
            if (typeName == typeof(Level).FullName)
            {
                return typeof(Level);
            }
            throw new SerializationException("Unexpected type in legacy level file: " + typeName);
        }
    }
}
