using UnityEngine;

/// <summary>
/// What the scenes hand to each other: the level that the next Play or Editor scene loads, the
/// themes and the prefabs, and the table of tile types by their one-digit ID.
/// </summary>
public static class StaticHolder
{
    public const string LevelStringSplitter1 = "[LSS1]";
    public const string LevelStringSplitter2 = "[LSS2]";

    /// <summary>
    /// When set, the next scene loads LevelString rather than level.
    /// </summary>
    public static bool LevelFromString;
    public static string LevelString;
    public static Level level;

    /// <summary>
    /// One theme for each Level.ThemeInt.
    /// </summary>
    public static TileTheme[] Themes;

    public static GameObject PlayerPrefab, BreakablePrefab, BoulderPrefab, GemPrefab, EnemyPrefab;
    public static GameObject TilePrefab, EndPrefab, ButtonPrefab, DoorPrefab;

    // The index is the ID that level strings write.
    private static readonly string[] TileTypes = { "Full", "Empty", "Player", "End", "Button", "Door", "Breakable", "Boulder", "Gem", "Enemy" };

    public static string IntToTileType(int ID)
    {
        return TileTypes[ID];
    }
    public static int TileTypeToInt(string type)
    {
        return System.Array.IndexOf(TileTypes, type);
    }

    /// <summary>
    /// End, Button and Door have their own prefabs; every other type is built on the plain tile.
    /// </summary>
    public static GameObject TilePrefabFromInt(int ID)
    {
        string type = IntToTileType(ID);
        if (type == "End")
        {
            return EndPrefab;
        }
        else if (type == "Button")
        {
            return ButtonPrefab;
        }
        else if (type == "Door")
        {
            return DoorPrefab;
        }
        return TilePrefab;
    }
}
