/*
 * Runs the level editor on top of GameMaster's live tile grid. While editing, mouse presses paint
 * tile IDs or pick a tile for attribute editing, and held direction keys step a camera anchor one
 * tile at a time inside the level bounds. Menu switches between the File, Edit and Save panels and
 * turns painting on only for "Edit". Test snapshots the grid into StaticHolder.level and hands
 * control to GameMaster's play mode. StopTest restarts GameMaster, which reloads that snapshot,
 * and returns to editing. Saving goes through GameMaster.CurrentLevelToString, Level.FromString
 * and SaveManager.SaveLocal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Editor : MonoBehaviour
{
    public static Editor editor;

    public enum Modes { Place, Edit }

    public bool DoEdit = false;
    public Transform EditorCamPoint;
    /// <summary>
    /// True while a Move coroutine is waiting out its step, so Update starts at most one camera
    /// step at a time.
    /// </summary>
    private bool CamMoving = false;
    /// <summary>
    /// Counts seconds since the current camera step began; Update adds to it every frame and Move
    /// resets it to 0.
    /// </summary>
    private float MoveTimer = 0;
    private float CamMoveSpeed = 0.1f;
    /// <summary>
    /// Highest tile coordinate the camera anchor may reach, which is the level size minus one on
    /// each axis; a 50 by 50 level gives (49, 49).
    /// </summary>
    private Vector2Int CamMax = new Vector2Int(49,49);

    public GameObject FileMenu, EditMenu, SaveMenu;
    public InputField SaveNameField;
    public Lister SaveLister;

    public Modes Mode = Modes.Place;

    public int TileID;
    public Lister PlaceLister;

    public Tile EditTile;
    public Lister EditLister;

    public static DataEntry[] TileClipboard;
    public static DataEntry[] TileEntityClipboard;

    public IEnumerator Start()
    {
        editor = this;
        Menu("Edit");
        // GameMaster.master is used only after this wait. Menu("None") then clears DoGameLogic,
        // because GameMaster.Menu enables logic only for "Play".
        yield return new WaitForEndOfFrame();
        GameMaster.master.Menu("None");
        if (StaticHolder.LevelFromString)
        {
            // The level is parsed here only to read its width and height for the camera bounds.
            Level level = Level.FromString(StaticHolder.LevelString);
            CamMax = new Vector2Int(level.Width,level.Height) - Vector2Int.one;
        }
        else
        {
            CamMax = new Vector2Int(StaticHolder.level.Width,StaticHolder.level.Height) - Vector2Int.one;
        }
        Camera.main.GetComponent<Follow>().ToFollow = EditorCamPoint;
        PlaceLister.list();
    }

    public void Update()
    {
        MoveTimer += Time.deltaTime;
        // IsPointerOverGameObject keeps clicks on UI panels from also painting the tile
        // underneath.
        if (DoEdit && !EventSystem.current.IsPointerOverGameObject() && (Input.GetMouseButton(0) || Input.GetMouseButton(1)))
        {
            Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Tiles sit at whole-number world positions equal to their coordinates, so rounding
            // the mouse position picks the nearest tile. For example, (3.4, 7.6) becomes (3, 8).
            Vector2Int mouseRounded = new Vector2Int(Mathf.RoundToInt(mouse.x), Mathf.RoundToInt(mouse.y));
            if (Mode == Modes.Place)
            {
                if (Input.GetMouseButton(0))
                {
                    GameMaster.master.SetTileAt(TileID, mouseRounded);
                }
                else if(Input.GetMouseButton(1))
                {
                    // Right button paints ID 1, the same ID that CurrentLevelToString writes for
                    // an empty tile with no entity.
                    GameMaster.master.SetTileAt(1, mouseRounded);
                }
            }
            else if (Mode == Modes.Edit)
            {
                EditTileAttributesAt(mouseRounded);
            }
        }
        if (DoEdit)
        {
            if (!CamMoving)
            {
                // Opposite keys cancel out, so W and S together give (0, 0) and no step starts;
                // two perpendicular keys give a diagonal step.
                Vector2Int MoveDir = new Vector2Int(0, 0);
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
                {
                    MoveDir += new Vector2Int(0, 1);
                }
                if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    MoveDir += new Vector2Int(-1, 0);
                }
                if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
                {
                    MoveDir += new Vector2Int(0, -1);
                }
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    MoveDir += new Vector2Int(1, 0);
                }
                if (MoveDir.magnitude != 0)
                {
                    StartCoroutine(Move(MoveDir));
                }
            }
        }
        
    }
    public void EditTileAttributesAt(Vector2Int Coords)
    {
        // The EditLister field is typed as Lister and is cast to the EditLister type, which
        // carries EditTile and ReadyToApply. The lister is rebuilt only when the pointer reaches a
        // different tile, so holding the button on one tile does not relist every frame.
        global::EditLister lister = (global::EditLister)this.EditLister;
        if (lister.EditTile == null || lister.EditTile.Coords != Coords)
        {
            // ReadyToApply stays false while list() rebuilds for the new tile and is set true
            // again after.
            lister.ReadyToApply = false;
            lister.EditTile = GameMaster.master.GetTile(Coords);
            lister.list();
            lister.ReadyToApply = true;
        }
    }
    public IEnumerator Move(Vector2Int dir)
    {
        // Each axis is clamped on its own. At x = 49 with CamMax.x = 49, a right-and-up step
        // becomes just up.
        if ((EditorCamPoint.position.x >= CamMax.x && dir.x > 0) || (EditorCamPoint.position.x <= 0 && dir.x < 0))
        {
            dir = new Vector2Int(0, dir.y);
        }
        if ((EditorCamPoint.position.y >= CamMax.y && dir.y > 0) || (EditorCamPoint.position.y <= 0 && dir.y < 0))
        {
            dir = new Vector2Int(dir.x, 0);
        }

        if (dir != new Vector2Int())
        {
            CamMoving = true;
            MoveTimer = 0;
            // MoveTimer grows in Update, so the step lands after CamMoveSpeed (0.1 s) and the
            // anchor advances at most one tile per 0.1 s while keys are held. If both axes were
            // clamped away, CamMoving is never set and nothing happens.
            while (MoveTimer < CamMoveSpeed)
            {
                yield return new WaitForEndOfFrame();
            }
            EditorCamPoint.position += new Vector3(dir.x, dir.y);
            CamMoving = false;
        }
    }
    
    public void SetEdit(string s)
    {
        TileID = StaticHolder.TileTypeToInt(s);
    }
    public void SetEdit(int i)
    {
        TileID = i;
    }
    
    /// <summary>
    /// Exactly one of the three panels shows for "File", "Edit" or "Save"; any other string, such
    /// as "None", hides all three. Painting and camera keys work only while the menu is "Edit".
    /// </summary>
    public void Menu(string menu = "Edit")
    {
        FileMenu.SetActive(menu == "File");
        EditMenu.SetActive(menu == "Edit");
        DoEdit = menu == "Edit";
        SaveMenu.SetActive(menu == "Save");
        if (menu == "Save") { SaveLister.list(); }
    }
    public string LevelHolder = "";
    public void Test()
    {
        // Testing plays the grid as it stands, with the camera following the first tile or entity
        // of type "Player" that the scan finds.
        GameObject player = GameMaster.master.GetTileOrEntityOfType("Player");
        if (player != null)
        {
            Camera.main.GetComponent<Follow>().ToFollow = player.transform;
        }
        else
        {
            Debug.Log("No player in the scene?");
        }
        LevelHolder = GameMaster.master.CurrentLevelToString();
        // Storing the snapshot in StaticHolder.level and clearing LevelFromString makes
        // GameMaster.Start, run again by Restart, reload exactly this state when the test stops.
        StaticHolder.level = Level.FromString(LevelHolder);
        StaticHolder.LevelFromString = false;
        GameMaster.master.Menu("Play");
        Menu("None");
        // Disabling the component stops this Update, so mouse and keys do nothing to the grid
        // during play.
        enabled = false;
    }
    public void StopTest()
    {
        // Restart reruns GameMaster.Start with logic on, and that points the camera at the player.
        // The camera is re-aimed at the editor anchor only afterwards, so the editor view wins.
        GameMaster.master.Restart();
        Camera.main.GetComponent<Follow>().ToFollow = EditorCamPoint;
        GameMaster.master.Menu("");
        GameMaster.master.DoGameLogic = false;
        Menu("Edit");
        enabled = true;
    }
    public void Save()
    {
        // Save writes under the level's current name, which GameMaster.LevelName supplies through
        // the level string.
        Level level = Level.FromString(GameMaster.master.CurrentLevelToString());
        SaveManager.SaveLocal(level.name, level, "EditorLevels");
    }
    public void SaveAs()
    {
        // An empty name field does nothing and leaves the Save panel open.
        if (SaveNameField.text != "")
        {
            // LevelHolder is the string captured when the Save panel opened. Its renamed copy is
            // saved, and LevelName takes the new name too, so later plain saves use it.
            Level level = Level.FromString(LevelHolder);
            level.name = GameMaster.master.LevelName = SaveNameField.text;
            SaveManager.SaveLocal(level.name, level, "EditorLevels");
            Menu("Edit");
        }
    }
    public void SaveAsMenu()
    {
        LevelHolder = GameMaster.master.CurrentLevelToString();
        // The name field starts filled with the current level name.
        SaveNameField.text = Level.FromString(LevelHolder).name;
        Menu("Save");
    }
    public void BackToMainMenu()
    {
        SceneManager.LoadScene("Menu");
    }
    public void SetMode(string mode)
    {
        // Enum.Parse is case-sensitive and throws on any string that is not "Place" or "Edit".
        Mode = (Modes)System.Enum.Parse(typeof(Modes), mode);
        if (Mode == Modes.Place)
        {
            PlaceLister.list();
        }
        else if (Mode == Modes.Edit)
        {
            this.EditLister.list();
        }
    }
}
