/*
 * Covers the main menu and the saves behind it through the host's commands and SaveManager. The
 * level lists are checked by folder, with play, edit and delete rows and the list's height.
 * Desktop saves are plain name and data lines, missing files are reported on standard error and
 * legacy binary saves still load. With UNITY_PLATFORM set to WebGLPlayer, levels are kept outside
 * the level folder and last into a new host process. The platform also picks which folder or
 * download button the menu shows.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Where desktop saves to the default EditorLevels list are written.
    /// </summary>
    private string Levels
    {
        get { return Path.Combine(Data, "levels", "EditorLevels"); }
    }

    [Fact]
    public void MenuListsEachFoldersLevelsAndItsRowsPlayEditAndDelete()
    {
        Assert.Contains("Panels: BaseMenu", Screen);
        Assert.Contains("Canvas/VersionText: \"Version: 0.2.4\"", Screen);
        SaveManager.SaveLocal("mine", Level("020"));
        // The third argument saves under Campaign, a separate list that the Edit panel does not
        // show.
        SaveManager.SaveLocal("camp", Level("002"), "Campaign");

        Run("click MenuMaster Menu Edit");
        Assert.Contains("LevelRow: mine/Name: \"mine\"", Screen);
        Assert.DoesNotContain("camp", Screen);
        Run("click MenuMaster Menu Campaign");
        Assert.Contains("Panels: CampaignMenu", Screen);
        Assert.DoesNotContain("mine", Screen);

        Run("click \"LevelRow: camp\" Play");
        Assert.Contains("Scene: Play", Screen);
        // Level("002") has one row, printed as "##@".
        Assert.Equal("##@", Row(0));
        Run("click GameMaster BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: mine\" Edit", "wait 1");
        Assert.Contains("Scene: Editor", Screen);
        Assert.Equal("#@#", Row(0));
        Run("click Editor BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: mine\" Delete");
        Assert.DoesNotContain("mine", Screen);
        // Deleting the row also removes its file.
        Assert.Empty(Directory.GetFiles(Levels));

        // Four levels in three columns take two rows.
        Lister lister = UnityEngine.Engine.Objects().Find(o => o.name == "MenuMaster").GetComponent<MenuMaster>().EditLister;
        lister.Columns = 3;
        for (int i = 0; i < 4; i++)
        {
            SaveManager.SaveLocal("level" + i, Level("2"));
        }
        Run("click MenuMaster Menu Edit");
        Assert.Equal(25 + 2 * 65, lister.ListingParent.sizeDelta.y);
    }

    [Fact]
    public void DesktopSavesAreNameDataLinesAndMissingFilesAreReported()
    {
        Level level = Level("2");
        // A name containing ": " is still written on a "Name: " line and read back whole.
        level.name = "a: b";
        SaveManager.SaveLocal("a: b", level);
        Assert.Contains("Name: a: b", File.ReadAllLines(Path.Combine(Levels, "a: b.dat")));
        Assert.Equal(new[] { "a: b" }, SaveManager.LocalLevelNames());
        Level back = SaveManager.LoadLocal("a: b");
        Assert.Equal("a: b", back.name);
        Assert.Equal("2", back.TileData);

        StringWriter errors = new StringWriter();
        TextWriter standardError = Console.Error;
        // Standard error is captured here so the messages for the missing level can be checked,
        // then restored.
        Console.SetError(errors);
        // A missing level loads as null, and deleting one writes a message instead of throwing.
        Assert.Null(SaveManager.LoadLocal("missing"));
        SaveManager.DeleteLocal("missing");
        SaveManager.DeleteLocal("a: b");
        Console.SetError(standardError);

        Assert.Contains("File not found to remove: missing from EditorLevels", errors.ToString());
        Assert.Empty(SaveManager.LocalLevelNames());
    }

    [Fact]
    public void LegacyBinarySavesLoadAsLevelsAndOtherTypesAreRefused()
    {
        // Writes legacy BinaryFormatter saves: old and wide are Levels and load, but bad is a
        // DataEntry, so loading it throws SerializationException.
        Directory.CreateDirectory(Levels);
        using (FileStream file = File.Create(Path.Combine(Levels, "old.dat")))
        {
            new BinaryFormatter().Serialize(file, new Level { name = "old", ThemeInt = 1, Width = 2, Height = 2, TileData = "2111" });
        }
        using (FileStream file = File.Create(Path.Combine(Levels, "wide.dat")))
        {
            new BinaryFormatter().Serialize(file, new Level { name = "wide", Width = 10, Height = 1, TileData = "2111111110" });
        }
        using (FileStream file = File.Create(Path.Combine(Levels, "bad.dat")))
        {
            new BinaryFormatter().Serialize(file, new DataEntry("Name", "bad"));
        }

        Level old = SaveManager.LoadLocal("old");

        Assert.Equal("old", old.name);
        Assert.Equal(2, old.Height);
        Assert.Equal("2111", old.TileData);
        Assert.Equal("2111111110", SaveManager.LoadLocal("wide").TileData);
        Assert.Throws<SerializationException>(() => SaveManager.LoadLocal("bad"));
    }

    [Fact]
    public void WebGLKeepsLevelsInPlayerPrefsAcrossStarts()
    {
        // With this platform, saves skip the EditorLevels folder. Saving "web" twice still lists
        // it once.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WebGLPlayer");
        Run("click MenuMaster EditNew", "click \"PlaceRow: Full\" SetEdit", "mouse 1 0 left", "click Editor Save");
        Run("click Editor SaveAsMenu", "type SaveNameField web", "click Editor SaveAs", "click Editor SaveAs");
        Assert.Equal(new[] { "DefaultLevel", "web" }, SaveManager.LocalLevelNames());
        Assert.False(Directory.Exists(Levels));

        Run("click Editor BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: web\" Play");
        Assert.Equal("@#", Row(0).Substring(0, 2));
        // A Campaign level with the same name leaves the Edit list's "web" unchanged, so it still
        // plays as "@#".
        SaveManager.SaveLocal("web", Level("02"), "Campaign");
        Run("click GameMaster BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: web\" Play");
        Assert.Equal("@#", Row(0).Substring(0, 2));
        Run("click GameMaster BackToMainMenu", "click MenuMaster Menu Edit", "click \"LevelRow: DefaultLevel\" Delete");
        Assert.DoesNotContain("DefaultLevel", Screen);

        // A new host process on the same data folder lists "web" but not the deleted DefaultLevel.
        string again = Host("click MenuMaster Menu Edit\nshow\n", "UNITY_PLATFORM", "WebGLPlayer");
        Assert.Contains("LevelRow: web/Name: \"web\"", again);
        Assert.DoesNotContain("DefaultLevel", again);
    }

    [Fact]
    public void LevelFolderButtonShowsOnWindowsAndDownloadButtonOnWebGL()
    {
        // With no platform set, neither button is shown.
        Assert.DoesNotContain("Button", Screen);

        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WindowsPlayer");
        // Starting again rebuilds the menu for the platform just set.
        Program.Start();
        Assert.Contains("LevelFolderButton/Label: \"Open level folder\"", Screen);
        Assert.DoesNotContain("DownloadButton", Screen);

        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WebGLPlayer");
        Program.Start();
        Assert.Contains("DownloadButton/Label: \"Download levels\"", Screen);
        Assert.DoesNotContain("LevelFolderButton", Screen);
    }
}
