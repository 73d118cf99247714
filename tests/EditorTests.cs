/*
 * Drives the level editor through the host's text commands and checks what it prints, the grid
 * rows and the tile objects behind them. The commands used are clicks on named objects, mouse
 * clicks on grid cells, held keys, typing, toggles and waits. Each test gets a fresh game from
 * GameTest and first opens the editor with EditNew or from a saved level. Row reads a grid row
 * with y counted up from the bottom, and TileAt reads the tile object. The checks cover painting
 * and erasing, camera scrolling, tile settings, copy and paste, test play, saving and the menu
 * panels.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    /// <summary>
    /// One empty row of a new level as the screen prints it: 50 '.' characters, so a new level is
    /// 50 tiles wide.
    /// </summary>
    private static readonly string Empty = new string('.', 50);

    /// <summary>
    /// Goes through GameMaster.master, so it only works once a level is loaded in the editor or in
    /// play.
    /// </summary>
    private static Tile TileAt(int x, int y)
    {
        return GameMaster.master.GetTile(new Vector2Int(x, y));
    }

    [Fact]
    public void OpensANewLevelOrASavedOneWithThePaletteOfTenTiles()
    {
        Run("click MenuMaster EditNew");
        string screen = Screen;
        Assert.Equal("@" + Empty.Substring(1), Row(0));
        Assert.Equal(Empty, Row(49));
        // Tile IDs 0 to 9 each have a palette row; the Door row's image is named DoorV rather than
        // Door.
        for (int i = 0; i < 10; i++)
        {
            string type = StaticHolder.IntToTileType(i);
            Assert.Contains("PlaceRow: " + type + "/Image: <" + (type == "Door" ? "DoorV" : type) + ">", screen);
        }

        // Level lists rows top first, so the second argument becomes row 0: ID 2 at x 0, a door
        // with Horizontal True and Signal 3 at x 1, and ID 0 at x 2, which print as "@-#".
        SaveManager.SaveLocal("saved", Level("000", "2{5&Horizontal☺True☻Signal☺3♥}0"));
        Run("click Editor BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: saved\" Edit");

        Assert.Equal("@-#", Row(0));
        Assert.Equal(3, ((Door)TileAt(1, 0)).Signal);
    }

    [Fact]
    public void LeftPaintsThePickedTileRightErasesAndOutsideNothingHappens()
    {
        // The Full tile painted at (3, 2) prints as '#'; the Enemy painted at (4, 2) is an entity
        // on an Empty tile and prints as 'X'.
        Run("click MenuMaster EditNew", "click \"PlaceRow: Full\" SetEdit", "mouse 3 2 left");
        // x = -1 and x = 50 are just outside columns 0 to 49, so these two clicks change nothing.
        Run("click \"PlaceRow: Enemy\" SetEdit", "mouse 4 2 left", "mouse -1 2 left", "mouse 50 2 left");
        Assert.Equal("...#X" + Empty.Substring(5), Row(2));
        Assert.Equal("Empty", TileAt(4, 2).Type);
        Assert.Equal("Enemy", TileAt(4, 2).entity.Type);

        // A right click removes the tile's entity as well as the tile itself.
        Run("mouse 3 2 right", "mouse 4 2 right");

        Assert.Equal(Empty, Row(2));
        Assert.Null(TileAt(4, 2).entity);
    }

    [Fact]
    public void HeldKeysScrollATileEachStepWithinTheLevel()
    {
        // A hold count of 12 moves the camera point 3 tiles right and 3 up. The 40 of A and S
        // would go 10 tiles back but stop at 0, and the 220 of RightArrow stops at 49, the last
        // column.
        Run("click MenuMaster EditNew", "hold D W 12");
        Transform point = Editor.editor.EditorCamPoint;
        // The cast to Vector2 drops z, so only the grid coordinates are compared.
        Assert.Equal(new Vector2(3, 3), (Vector2)point.position);

        Run("hold A S 40");
        Assert.Equal(new Vector2(0, 0), (Vector2)point.position);
        Run("hold RightArrow 220");
        Assert.Equal(new Vector2(49, 0), (Vector2)point.position);
    }

    [Fact]
    public void EditModeListsATilesSettingsAndAppliesTypedValuesWithinTheirRestrictions()
    {
        Run("click MenuMaster EditNew", "click \"PlaceRow: Door\" SetEdit", "mouse 3 2 left");
        Run("click \"PlaceRow: Enemy\" SetEdit", "mouse 4 2 left", "click \"PlaceRow: Gem\" SetEdit", "mouse 5 2 left");
        // In Edit mode a left click selects the tile and lists its settings instead of painting.
        Run("click Editor SetMode Edit", "mouse 3 2 left");
        Assert.Contains("TileInfo: 0/Name: \"Tile: 3, 2\"", Screen);
        Assert.Contains("Integer: Signal/Restriction: \"Limited to: 0-99\"", Screen);

        // 150 is above the 0-99 restriction, so the door keeps 99. After the toggle the row prints
        // the door as '-', the enemy as 'X' and the gem as '*'.
        Run("type \"Integer: Signal\" 150", "toggle \"Boolean: Horizontal\"");
        Assert.Equal(99, ((Door)TileAt(3, 2)).Signal);
        Assert.Equal("...-X*", Row(2).Substring(0, 6));

        // Direction 2 is the button labelled Down, and it shows in the highlight colour #FFD700.
        Run("mouse 4 2 left", "click \"Direction: Direction\" SetValue 2");
        Assert.Equal(2, ((Enemy)TileAt(4, 2).entity).Direction);
        Assert.Contains("Direction: Direction/Down: (button) #FFD700", Screen);

        // 0 is below the gem's allowed range, so PointTier becomes 1 and the field shows 1.
        Run("mouse 5 2 left", "type \"Integer: Value\" 0");
        Assert.Equal(1, ((Gem)TileAt(5, 2).entity).PointTier);
        Assert.Contains("Integer: Value/Value: [1]", Screen);

        // Listings in one row share a height; the list is as tall as its rows.
        EditLister lister = Engine.Objects().Find(o => o.name == "EditLister").GetComponent<EditLister>();
        // With two columns the tile info and Signal share a row, and Horizontal starts the next
        // row 65 lower.
        lister.Columns = 2;
        Run("mouse 3 2 left");
        Assert.Equal(RowAt("TileInfo: 0"), RowAt("Integer: Signal"));
        Assert.Equal(RowAt("TileInfo: 0") - 65, RowAt("Boolean: Horizontal"));
        lister.Columns = 1;
        // This resizes the prefab, so only rows built after it, as on the click below, are 60
        // tall.
        global::Host.Assets.TileInfoRow.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 60);
        Run("mouse 4 2 left");
        // 25 plus 85 for the resized tile info row plus 65 for the enemy's one Direction row gives
        // 175.
        Assert.Equal(25 + 85 + 65, lister.ListingParent.sizeDelta.y);
    }

    /// <summary>
    /// Reads the listing's y placement; finding no object with that name throws a null reference.
    /// </summary>
    private static float RowAt(string name)
    {
        return Engine.Objects().Find(o => o.name == name).GetComponent<RectTransform>().anchoredPosition.y;
    }

    [Fact]
    public void CopyAndPasteATilesSettings()
    {
        Run("click MenuMaster EditNew", "click \"PlaceRow: Door\" SetEdit", "mouse 3 2 left", "mouse 4 2 left");
        Run("click Editor SetMode Edit", "mouse 3 2 left", "type \"Integer: Signal\" 7", "toggle \"Boolean: Horizontal\"");

        // Paste applies the copied Signal 7 and Horizontal to the door at (4, 2), and afterwards
        // the entity clipboard is empty.
        Run("click \"TileInfo: 0\" Copy", "mouse 4 2 left", "click \"TileInfo: 0\" Paste");
        Assert.Empty(Editor.TileEntityClipboard);

        Assert.Equal(7, ((Door)TileAt(4, 2)).Signal);
        Assert.Equal("...--.", Row(2).Substring(0, 6));
        Assert.Contains("Integer: Signal/Value: [7]", Screen);
    }

    [Fact]
    public void TestPlaysTheLayoutAndStopTestBringsItBack()
    {
        Run("click MenuMaster EditNew", "click \"PlaceRow: Boulder\" SetEdit", "mouse 1 3 left");

        // Test switches to play, where the boulder placed at (1, 3) has reached row 0 after 30
        // frames.
        Run("click Editor Test", "wait 30");
        Assert.Contains("Panels: PlayUI", Screen);
        Assert.Equal("@O..", Row(0).Substring(0, 4));

        // StopTest puts the boulder back at row 3 and the player back at row 0, and painting works
        // again.
        Run("click Editor StopTest", "click \"PlaceRow: Full\" SetEdit", "mouse 2 2 left");
        Assert.Contains("Panels: EditMenu", Screen);
        Assert.Equal(".O..", Row(3).Substring(0, 4));
        Assert.Equal("..#.", Row(2).Substring(0, 4));
        Assert.Equal("@...", Row(0).Substring(0, 4));
    }

    [Fact]
    public void SaveAndSaveAsWriteTheLevelUnderItsName()
    {
        string folder = Path.Combine(Data, "levels", "EditorLevels");
        Run("click MenuMaster EditNew", "click \"PlaceRow: Full\" SetEdit", "mouse 1 0 left", "click Editor Save");
        // Saved column by column from the bottom: column 0 holds the player, then 49 empty tiles;
        // column 1 starts with the Full tile painted at (1, 0).
        Assert.StartsWith("2" + new string('1', 49) + "0", SaveManager.LoadLocal("DefaultLevel").TileData);

        Run("click Editor SaveAsMenu");
        Assert.Contains("Panels: SaveMenu", Screen);
        Assert.Contains("SaveRow: DefaultLevel/Name: \"DefaultLevel\"", Screen);
        // '/' and '?' are left out of the file name, so "my/level?2" is saved as mylevel2.dat.
        Run("type SaveNameField my/level?2", "click Editor SaveAs");
        Assert.True(File.Exists(Path.Combine(folder, "mylevel2.dat")));
        Assert.Contains("Panels: EditMenu", Screen);

        // An empty name saves nothing and stays on the save panel.
        Run("click Editor SaveAsMenu", "type SaveNameField", "click Editor SaveAs");
        Assert.Contains("Panels: SaveMenu", Screen);
        // A save row's SaveAs fills the name field with that level's name. The folder still holds
        // only DefaultLevel and mylevel2.
        Run("click \"SaveRow: mylevel2\" SaveAs");
        Assert.Contains("SaveNameField: [mylevel2]", Screen);
        Assert.Equal(2, Directory.GetFiles(folder).Length);
    }

    [Fact]
    public void MenuPanelsSwitchAndOnlyEditPaints()
    {
        Run("click MenuMaster EditNew", "click \"PlaceRow: Full\" SetEdit");

        // On the File panel this click paints nothing, so row 1 only gets the '#' painted at x 2
        // from the Edit panel.
        Run("click Editor Menu File", "mouse 1 1 left");
        Assert.Contains("Panels: FileMenu", Screen);
        Run("click Editor Menu Save");
        Assert.Contains("Panels: SaveMenu", Screen);
        Run("click Editor Menu Edit", "mouse 2 1 left");
        Assert.Contains("Panels: EditMenu", Screen);
        Assert.Equal("..#.", Row(1).Substring(0, 4));

        Run("click Editor BackToMainMenu");
        Assert.Contains("Scene: Menu", Screen);
    }
}
