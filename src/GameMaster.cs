/*
 * Holds the level as a column-major grid of Tile objects plus a growing array of TileEntity
 * objects, and runs their logic each frame while DoGameLogic is true. LoadLevel turns a Level's
 * TileData string into the grid through TileAndEntityFromInt. CurrentLevelToString writes the grid
 * back in the same form, so the editor can round-trip a level. Signals, SignalsSet and NewSignals
 * are 100-slot bool arrays; Update clears SignalsSet before the tile pass and copies NewSignals
 * into Signals after it. Menu decides both which panel shows and whether logic runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameMaster : MonoBehaviour
{
    public TileTheme CurrentTheme;
    public string LevelName = "defaultlevel";
    public Tile[][] tiles;
    public TileEntity[] Entities;
    public GameObject PlayerObject;
    public bool DoGameLogic = true;
    public bool[] Signals;
    public bool[] SignalsSet;
    public bool[] NewSignals;
    public static GameMaster master;
    [Header("UI")]
    public TextPopup popup;
    public GameObject PlayUI;
    public GameObject PauseMenu;
    public GameObject WinMenu; 

    /// <summary>
    /// Restart calls this again, so it rebuilds the signal arrays and reloads the level each time.
    /// </summary>
    public void Start()
    {
        Signals = new bool[100];
        SignalsSet = new bool[Signals.Length];
        NewSignals = new bool[Signals.Length];
        master = this;
        // DoGameLogic is read before LoadLevel runs, because a Player tile only takes the camera
        // when logic is on.
        if (DoGameLogic)
        {
            Menu("Play");
            popup.Popup("Hey! use WASD/arrows to move. R Resets the stage!",2.5f);
        }
        Level level;
        if (StaticHolder.LevelFromString)
        {
            level = Level.FromString(StaticHolder.LevelString);
        }
        else
        {
            level = StaticHolder.level;
        }
        LoadLevel(level);
    }

    public void Update()
    {
        if (DoGameLogic)
        {
            // Destroyed entities stay in the array; Unity's == reports them as null, so they are
            // skipped.
            foreach(TileEntity entity in Entities)
            {
                if (entity != null)
                {
                    entity.LogicUpdate();
                }
            }
            // The order is fixed: entities run first, then SignalsSet is cleared, then every tile
            // runs. Signals takes NewSignals' values only after the tile pass, and NewSignals is
            // not cleared here.
            for(int i =0; i < SignalsSet.Length; i++)
            {
                SignalsSet[i] = false;
            }
            foreach (Tile[] array in tiles)
            {
                foreach (Tile tile in array)
                {
                    tile.LogicUpdate();
                }
            }
            NewSignals.CopyTo(Signals, 0);
        }
    }

    public GameObject InstantiateTileEntity(GameObject Prefab,Vector2Int Coords)
    {
        GameObject newEntity = Instantiate(Prefab);
        // The array grows by one element for each spawned entity, with a full copy every time.
        TileEntity[] newArray = new TileEntity[Entities.Length + 1];
        Entities.CopyTo(newArray,0);
        newArray[Entities.Length] = newEntity.GetComponent<TileEntity>();
        Entities = newArray;
        TileEntity newEntityComp = newEntity.GetComponent<TileEntity>();
        // The entity is attached to the tile already stored at Coords, so that grid cell must be
        // filled before this call.
        newEntityComp.SetTile(GetTile(Coords), true);
        newEntityComp.UpdateSprite();
        return newEntity;
    }

    public void ClearLevel()
    {
        if (tiles != null)
        {
            foreach (Tile[] array in tiles)
            {
                foreach (Tile tile in array)
                {
                    Destroy(tile.gameObject);
                    if (tile.entity != null)
                    {
                        Destroy(tile.entity.gameObject);
                    }
                }
            }
            // The signal arrays are reset only when a grid existed to clear.
            Signals = new bool[100];
            SignalsSet = new bool[Signals.Length];
            NewSignals = new bool[Signals.Length];
        }
    }
    public void LoadLevel(Level level)
    {
        ClearLevel();
        LevelName = level.name;
        CurrentTheme = StaticHolder.Themes[level.ThemeInt];
        int i = 0;
        // The grid is indexed tiles[x][y] and filled column by column, x outer and y inner,
        // matching the order CurrentLevelToString writes.
        tiles = new Tile[level.Width][];
        for(int x = 0; x < level.Width; x++)
        {
            tiles[x] = new Tile[level.Height];
            for(int y = 0; y < level.Height; y++)
            {
                // Cells past the end of TileData default to ID 1.
                int tileID = 1;
                if(i < level.TileData.Length)
                {
                    // Each tile ID is a single character, so only IDs 0 to 9 can be read.
                    tileID = int.Parse(level.TileData[i].ToString());
                }
                Tile newTile = TileAndEntityFromInt(new Vector2Int(x, y), tileID);
                if (i + 1 < level.TileData.Length)
                {
                    if (level.TileData[i + 1].ToString() == "&")
                    {
                        // A data block runs from "&" through the next "♥". For TileData "2&ab♥1",
                        // cell (0,0) reads '2', the block "&ab♥" has length 4, i becomes 0 + 4 + 1
                        // = 5, and the next cell reads '1'. The block goes to the cell's entity if
                        // it has one, otherwise to the tile.
                        string newString = level.TileData.Substring(i + 1).Split(new string[] { "♥" }, System.StringSplitOptions.None)[0] +
                            "♥";
                        if(newTile.entity != null)
                        {
                            newTile.entity.SetDataFormatted(newString);
                        }
                        else
                        {
                            newTile.SetDataFormatted(newString);
                        }
                        i += newString.Length;
                    }
                }
                newTile.UpdateSprite();
                i++;
            }
        }
    }
    /// <summary>
    /// Builds the tile prefab for ID at Coords and overwrites that grid cell. "Full" and "Empty"
    /// set the tile's Type; the entity types spawn their prefab on the tile and leave the tile's
    /// Type as the prefab has it.
    /// </summary>
    public Tile TileAndEntityFromInt(Vector2Int Coords, int ID)
    {
        GameObject NewTile = Instantiate(StaticHolder.TilePrefabFromInt(ID));
        Tile tileComp = NewTile.GetComponent<Tile>();
        tileComp.gameObject.transform.parent = transform;
        tileComp.gameObject.name = "Tile: " + Coords.x + ", " + Coords.y;
        tileComp.Coords = Coords;
        tiles[Coords.x][Coords.y] = tileComp;
        tileComp.transform.position = new Vector3(Coords.x, Coords.y,0);
        string type = StaticHolder.IntToTileType(ID);
        if(type == "Full")
        {
            tileComp.Type = "Full";
        }
        else if (type == "Empty")
        {
            tileComp.Type = "Empty";
        }
        else if (type == "Player")
        {
            Transform player = InstantiateTileEntity(StaticHolder.PlayerPrefab, tileComp.Coords).transform;
            // In the editor, with logic off, the camera stays on the editor anchor.
            if (DoGameLogic)
            {
                Camera.main.GetComponent<Follow>().ToFollow = player;
            }
        }
        else if (type == "Breakable")
        {
            InstantiateTileEntity(StaticHolder.BreakablePrefab, tileComp.Coords);
        }
        else if (type == "Boulder")
        {
            InstantiateTileEntity(StaticHolder.BoulderPrefab, tileComp.Coords);
        }
        else if (type == "Gem")
        {
            InstantiateTileEntity(StaticHolder.GemPrefab, tileComp.Coords);
        }
        else if (type == "Enemy")
        {
            InstantiateTileEntity(StaticHolder.EnemyPrefab, tileComp.Coords);
        }
        tileComp.UpdateSprite();
        return tileComp;
    }
    public Tile GetTile(Vector2Int Coords)
    {
        // Every column is assumed to be as tall as column 0. Coordinates outside the grid return
        // null, which SetTileAt treats as nothing to do.
        if (Coords.x < tiles.Length && Coords.x >= 0 && Coords.y < tiles[0].Length && Coords.y >= 0)
        {
            return tiles[Coords.x][Coords.y];
        }
        return null;
    }
    /// <summary>
    /// Painting off the grid does nothing. Otherwise the cell's entity and tile are destroyed and a
    /// fresh tile of the given ID, with any entity that ID brings, replaces them.
    /// </summary>
    public void SetTileAt(int type, Vector2Int coords)
    {
        Tile tile = GetTile(coords);
        if (tile != null)
        {
            if (tile.entity != null)
            {
                Destroy(tile.entity.gameObject);
            }
            Destroy(tile.gameObject);
            tile = TileAndEntityFromInt(coords, type);
        }
    }
    /// <summary>
    /// Mirrors the format LoadLevel reads. An empty tile that holds an entity is written as the
    /// entity's ID, and a null tile as "0". Theme is written as the index of CurrentTheme.
    /// </summary>
    public string CurrentLevelToString()
    {
        // The header uses the same keys Level.FromString reads but carries no SaveVersion entry,
        // so Level.LevelDataToLevel sees version 0 for this string.
        string levelString = "Name" + StaticHolder.LevelStringSplitter2 + LevelName + StaticHolder.LevelStringSplitter1 +
        "Theme" + StaticHolder.LevelStringSplitter2 + System.Array.IndexOf(StaticHolder.Themes, CurrentTheme) + StaticHolder.LevelStringSplitter1 +
        "Size" + StaticHolder.LevelStringSplitter2 + tiles.Length + "," + tiles[0].Length + StaticHolder.LevelStringSplitter1 +
        "TileData" + StaticHolder.LevelStringSplitter2;
        for(int x = 0; x < tiles.Length;x++)
        {
            for(int y = 0; y < tiles[0].Length; y++)
            {
                if(tiles[x][y] != null)
                {
                    if(tiles[x][y].Type != "Empty")
                    {
                        // GetDataFormatted supplies the block that LoadLevel hands back through
                        // SetDataFormatted.
                        levelString += StaticHolder.TileTypeToInt(tiles[x][y].Type) + tiles[x][y].GetDataFormatted();
                    }
                    else
                    {
                        if(tiles[x][y].entity == null)
                        {
                            levelString += "1";
                        }
                        else
                        {
                            levelString += StaticHolder.TileTypeToInt(tiles[x][y].entity.Type) + tiles[x][y].entity.GetDataFormatted();
                        }
                    }
                }
                else
                {
                    levelString += "0";
                }
            }
        }
        return levelString;
    }
    public void Menu(string menu = "Play") 
    {
        PlayUI.SetActive(menu == "Play");
        // Logic runs only in "Play"; "Pause", "Win" or any other string stop Update's logic.
        DoGameLogic = (menu == "Play");
        PauseMenu.SetActive(menu == "Pause");
        WinMenu.SetActive(menu == "Win");
    }
    public void BackToMainMenu()
    {
        SceneManager.LoadScene("Menu");
    }
    public void Win()
    {
        Menu("Win");
    }
    public void Restart()
    {
        // Setting DoGameLogic before Start makes Start open the Play menu, show the popup, and
        // have the player take the camera.
        DoGameLogic = true;
        Start();
    }
    /// <summary>
    /// Scans column by column and returns the first match, checking the tile's Type before its
    /// entity's; returns null when no cell matches.
    /// </summary>
    public GameObject GetTileOrEntityOfType(string type)
    {
        for (int x = 0; x < tiles.Length; x++)
        {
            for (int y = 0; y < tiles[x].Length; y++)
            {
                if(tiles[x][y].Type == type)
                {
                    return tiles[x][y].gameObject;
                }
                TileEntity entity = tiles[x][y].entity;
                if (entity != null && entity.Type == type)
                {
                    return entity.gameObject;
                }
            }
        }
        return null;
    }
}
