/*
 * Row for one saved level. Its buttons delete the level, load it into the editor or play scene, or
 * copy its name into the editor's save field. Edit and Play store the loaded level in StaticHolder
 * before switching scene and mark it as not built from a string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelListing : Listing
{
    public string LevelName;
    public string FolderName;
    public Image LevelImage;
    public Text NameText;

    public void Delete()
    {
        SaveManager.DeleteLocal(LevelName,FolderName);
        lister.list();
    }
    public void Edit()
    {
        StaticHolder.level = SaveManager.LoadLocal(LevelName, FolderName);
        StaticHolder.LevelFromString = false;
        SceneManager.LoadScene("Editor");
    }
    public void SaveAs()
    {
        Editor.editor.SaveNameField.text = LevelName;
    }
    public void Play()
    {
        StaticHolder.level = SaveManager.LoadLocal(LevelName, FolderName);
        StaticHolder.LevelFromString = false;
        SceneManager.LoadScene("Play");
    }


    public override void Set()
    {
        NameText.text = LevelName;
    }
}
