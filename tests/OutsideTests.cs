/*
 * Drives the game's exits to the outside world: opening the developer site and the level folder,
 * downloading levels on WebGL, and quitting. Host takes scripted commands plus optional
 * environment name and value pairs and returns text that the tests search, while two tests also
 * call SaveManager directly and check files under Data.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

public class OutsideTests : GameTest
{
    private const string Site = "https://renmenix.example:1025";

    [Fact]
    public void DeveloperSiteReachesTheBrowserOnTheDesktopAndThePageOnWebGL()
    {
        // The same click is reported as a browser launch by default, and as a page redirect once
        // UNITY_PLATFORM is WebGLPlayer.
        Assert.Contains("browser: " + Site, Host("click MenuMaster OpenDeveloperSite\n"));
        Assert.Contains("redirect: " + Site, Host("click MenuMaster OpenDeveloperSite\n", "UNITY_PLATFORM", "WebGLPlayer"));
    }

    [Fact]
    public void MenuLevelFolderGoesThroughExplorerToTheOpener()
    {
        Directory.CreateDirectory(Path.Combine(Data, "levels"));

        Assert.Contains("browser: " + Data + "/levels/", Host("click MenuMaster OpenLevelFolder\n"));
    }

    [Fact]
    public void SaveManagerLevelFolderReachesTheOpener()
    {
        Directory.CreateDirectory(Path.Combine(Data, "levels"));
        string browser = Path.Combine(Data, "browser");
        // The script writes its first argument to a file named after itself plus .out, exposing
        // the path that SaveManager passed to the program named in BROWSER.
        File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"$0.out\"\n");
        File.SetUnixFileMode(browser, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        string before = Environment.GetEnvironmentVariable("BROWSER");
        Environment.SetEnvironmentVariable("BROWSER", browser);

        SaveManager.OpenLevelFolder();
        // Waits at most 100 × 50 ms, about five seconds.
        for (int i = 0; i < 100 && !File.Exists(browser + ".out"); i++)
        {
            Thread.Sleep(50);
        }
        Environment.SetEnvironmentVariable("BROWSER", before);
        // The shell creates the .out file before echo writes into it, so this pause lets the line
        // arrive before it is read.
        Thread.Sleep(100);

        Assert.Equal(Data + "/levels/\n", File.ReadAllText(browser + ".out"));
    }

    [Fact]
    public void WebGLDownloadsEveryLevelAsAFileThatLoadsBack()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WebGLPlayer");
        foreach (string name in new[] { "one", "two" })
        {
            Level level = Level(name == "one" ? "21" : "12");
            level.name = name;
            SaveManager.SaveLocal(name, level);
        }
        string downloads = Path.Combine(Data, "downloads");

        string output = Host("click MenuMaster DownloadLevels\n", "UNITY_PLATFORM", "WebGLPlayer", "PAGE_DOWNLOADS", downloads);

        Assert.Contains("download: " + downloads + "/two.dat", output);
        Assert.Equal("SaveVersion: 0\nGameVersion: 0.2.4\nName: one\nTheme: 1\nSize: 2,1\nTileData: 21", File.ReadAllText(Path.Combine(downloads, "one.dat")));
        // Cleared so that the download loads back on the default platform, from the EditorLevels
        // folder it is copied into.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Directory.CreateDirectory(Path.Combine(Data, "levels", "EditorLevels"));
        File.Copy(Path.Combine(downloads, "two.dat"), Path.Combine(Data, "levels", "EditorLevels", "two.dat"));
        Assert.Equal("12", SaveManager.LoadLocal("two").TileData);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Even the show after the quit prints nothing.
        Assert.Equal("", Host("click MenuMaster Quit\nshow\n"));
    }
}
