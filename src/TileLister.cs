/*
 * Lists the tiles named in TileStringsToList. The base list creates one listing per string, and
 * each TileListing is then given its string and lister and refreshed with Set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileLister : Lister
{
    public string[] TileStringsToList;
    public GameObject ListingPrefab;
    public override Listing[] list()
    {
        Listing[] List = list(ListingPrefab,TileStringsToList.Length);

        int i = 0;
        foreach (Listing l in List)
        {
            TileListing tl;
            if (tl = (TileListing)l)
            {
                tl.TileString = TileStringsToList[i];
                tl.gameObject.name = ListingPrefab.name + ": " + TileStringsToList[i];
                tl.transform.SetParent(ListingParent, false);
                tl.lister = this;
                // Second Set call, now that TileString is filled.
                tl.Set();

            }
            i++;
        }

        return List;
    }
}
