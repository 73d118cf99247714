/*
 * Drives the main menu. Start stores the instance in the static menuMaster and shows the base
 * panel. Menu switches between the base, edit and campaign panels and rebuilds a panel's lister
 * when that panel opens. Other buttons start a new editor level from a fixed level string, open
 * the developer site, quit, open the local levels folder, or download the editor levels as text
 * files, with browser calls going through imported functions on WebGL.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MenuMaster : MonoBehaviour
{
    public static MenuMaster menuMaster;
    public GameObject BaseMenu;

    public GameObject EditMenu;
    public Lister EditLister;

    public GameObject CampaignMenu;
    public Lister CampaignLister;

    public void Start()
    {
        menuMaster = this;
        Menu();
    }

    /// <summary>
    /// Only the panel whose name matches stays active; any other string hides all three.
    /// </summary>
    public void Menu(string menu = "Base")
    {
        BaseMenu.SetActive(menu == "Base");

        EditMenu.SetActive(menu == "Edit");
        if (menu == "Edit")
        {
            EditLister.list();
        }

        CampaignMenu.SetActive(menu == "Campaign");
        if (menu == "Campaign")
        {
            CampaignLister.list();
        }
    }

    public void EditNew()
    {
        StaticHolder.LevelFromString = true;
        StaticHolder.LevelString = "Theme[LSS2]1[LSS1]Size[LSS2]50,50[LSS1]TileData[LSS2]2";
        // StaticHolder is static, so the values set above survive this scene load.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }


    /// <summary>
    /// __Internal binds to functions linked into the build itself, as with JavaScript plugins in a
    /// WebGL build.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "redirect")]
    private static extern void redirect(string url);


    public void OpenDeveloperSite()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            redirect("https://renmenix.example:1025");
        } else
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://renmenix.example:1025") { UseShellExecute = true });
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void OpenLevelFolder()
    {
        // Opens Windows Explorer on the levels folder under persistentDataPath, with forward
        // slashes turned into backslashes.
        System.Diagnostics.Process.Start("explorer.exe", Application.persistentDataPath.Replace('/', '\\') + "\\levels\\");
        Debug.Log("Opening: " + Application.persistentDataPath.Replace('/', '\\') + "\\levels\\");
    }

    [DllImport("__Internal", EntryPoint = "download")]
    private static extern void download(string filename, string text);
    public void DownloadLevels()
    {
        string[] EditorLevels = SaveManager.LocalLevelNames("EditorLevels");
        foreach (string s in EditorLevels)
        {
            Level l = SaveManager.LoadLocal(s, "EditorLevels");

            // Each level becomes one "Name: Data" line per entry, joined by newlines with no
            // trailing newline, and is saved as the level's name plus ".dat".
            DataEntry[] output = Level.LevelData(l);
            string outputbuilder = "";

            bool first = true;
            foreach (DataEntry entry in output)
            {
                if (!first)
                {
                    outputbuilder += "\n";
                }
                else
                {
                    first = false;
                }
                outputbuilder += entry.Name + ": " + entry.Data;
                
            }
            download(l.name + ".dat", outputbuilder);
        }
    }
}
