/*
 * Lists the saved levels found in one folder. The base list creates one listing per level name,
 * and each LevelListing is then given its name, folder and lister and refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLister : Lister
{
    public GameObject ListingPrefab;
    public string Folder = "EditorLevels";
    public override Listing[] list()
    {
        string[] Levels = SaveManager.LocalLevelNames(Folder);
        Listing[] List = list(ListingPrefab, Levels.Length);

        int i = 0;
        foreach (Listing l in List)
        {
            LevelListing tl;
            if (tl = (LevelListing)l)
            {
                tl.LevelName = Levels[i];
                tl.gameObject.name = ListingPrefab.name + ": " + Levels[i];
                tl.transform.SetParent(ListingParent, false);
                tl.lister = this;
                tl.FolderName = Folder;
                // Set runs a second time because the base list already called it before LevelName
                // was filled.
                tl.Set();

            }
            i++;
        }

        return List;
    }
}
