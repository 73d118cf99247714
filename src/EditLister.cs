/*
 * Builds the editor's attribute panel for the selected tile and writes edits back. list() picks a
 * row prefab for each attribute: a header row first, then the tile's attributes, then its
 * entity's. It records in TileAttributes where the tile rows end. ApplyToTile and Copy read the
 * rows back by child index using that split, turning each row into a DataEntry for the tile's and
 * the entity's SetData. Paste feeds the Editor clipboard to the same SetData calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditLister : Lister
{
    public GameObject NoTilePrefab;
    public GameObject TileInfoPrefab, StringPrefab, IntegerPrefab, DirectionPrefab, BooleanPrefab;
    /// <summary>
    /// ApplyToTile does nothing until this is true.
    /// </summary>
    public bool ReadyToApply = false;
    public Tile EditTile;
    /// <summary>
    /// Number of rows that belong to the tile itself; the rows after them belong to its entity.
    /// </summary>
    public int TileAttributes;
    public override Listing[] list()
    {
        EditListingInfo[] ExtraAttributes;
        GameObject[] Lists;
        if (EditTile)
        {
            EditListingInfo[] TileListingInfos = EditTile.GetEditListingInfo();
            TileAttributes = TileListingInfos.Length;
            EditListingInfo[] EntityListingInfos = new EditListingInfo[0];
            if (EditTile.entity)
            {
                EntityListingInfos = EditTile.entity.GetEditListingInfo();
            }
            // Tile attributes come first, then the entity's. Example: a Button tile (Signal)
            // holding an Enemy (Direction) gives two attributes and three rows once the header is
            // counted.
            ExtraAttributes = new EditListingInfo[TileListingInfos.Length + EntityListingInfos.Length];
            TileListingInfos.CopyTo(ExtraAttributes, 0);
            EntityListingInfos.CopyTo(ExtraAttributes, TileListingInfos.Length);
            Lists = new GameObject[ExtraAttributes.Length + 1];
            Lists[0] = TileInfoPrefab;
        }
        else
        {
            ExtraAttributes = new EditListingInfo[0];
            Lists = new GameObject[]
            {
                NoTilePrefab
            };
        }
        // Each row's prefab matches its editor type; NoTile and First fall through to the string
        // prefab.
        for (int i = 0; i < ExtraAttributes.Length; i++)
        {
            
            if (ExtraAttributes[i].Type == EditListingInfo.EditListingType.String)
            {
                Lists[i + 1] = StringPrefab;
            }
            else if (ExtraAttributes[i].Type == EditListingInfo.EditListingType.Integer)
            {
                Lists[i + 1] = IntegerPrefab;
            }
            else if (ExtraAttributes[i].Type == EditListingInfo.EditListingType.Direction)
            {
                Lists[i + 1] = DirectionPrefab;
            }
            else if (ExtraAttributes[i].Type == EditListingInfo.EditListingType.Boolean)
            {
                Lists[i + 1] = BooleanPrefab;
            }
            else
            {
                Lists[i + 1] = StringPrefab;
            }
        }
        Listing[] ListItems = list(Lists);
        // The header row shows the tile's GameObject name.
        if (EditTile)
        {
            ((EditListing)ListItems[0]).DisplayName = EditTile.name;
            ListItems[0].Set();
        }
        // Row i describes attribute i - 1 because row 0 is the header.
        for (int i = 1; i < ListItems.Length; i++)
        {
            EditListing editList = ((EditListing)ListItems[i]);
            editList.gameObject.name = Lists[i].name + ": " + ExtraAttributes[i - 1].DisplayName;
            
            // Passing false keeps the row's local layout under the parent instead of its world
            // position.
            editList.transform.SetParent(ListingParent, false);
            editList.lister = this;
            editList.DisplayName = ExtraAttributes[i - 1].DisplayName;
            editList.AttributeName = ExtraAttributes[i - 1].AttributeName;
            editList.Value = ExtraAttributes[i - 1].Value;
            editList.Restrictions = ExtraAttributes[i - 1].Restrictions;
            editList.Type = ExtraAttributes[i - 1].Type;
            editList.Set();
        }
        return ListItems;
    }

    public void ApplyToTile()
    {
        // Needs the list built for the current tile; child 0 is kept by Clear, child 1 is the header,
        // and the attribute rows follow it.
        if (ReadyToApply && ListingParent.childCount >= TileAttributes)
        {

            DataEntry[] TileEntries = new DataEntry[TileAttributes];
            // Total rows minus the kept child, the header and the tile rows. Example: 4 children with
            // 1 tile attribute leaves 1 entity entry.
            DataEntry[] EntityEntries = new DataEntry[ListingParent.childCount - 2 - TileAttributes];
            for (int i = 0; i < TileAttributes; i++)
            {
                TileEntries[i] = ListingParent.GetChild(i + 2).GetComponent<EditListing>().ToDataEntry();
            }
            for (int i = 0; i < ListingParent.childCount - TileAttributes - 2; i++)
            {
                EntityEntries[i] = ListingParent.GetChild(i + TileAttributes + 2).GetComponent<EditListing>().ToDataEntry();
            }
            EditTile.SetData(TileEntries);
            EditTile.UpdateSprite();
            if (EditTile.entity)
            {
                EditTile.entity.SetData(EntityEntries);
                EditTile.entity.UpdateSprite();
            }

        }
    }

    /// <summary>
    /// Reads the rows the same way as ApplyToTile but without its guards, so a list must already be
    /// built for a tile. The entries are stored on Editor for Paste.
    /// </summary>
    public void Copy()
    {
        DataEntry[] TileEntries = new DataEntry[TileAttributes];
        DataEntry[] EntityEntries = new DataEntry[ListingParent.childCount - 2 - TileAttributes];
        for (int i = 0; i < TileAttributes; i++)
        {
            TileEntries[i] = ListingParent.GetChild(i + 2).GetComponent<EditListing>().ToDataEntry();
        }
        for (int i = 0; i < ListingParent.childCount - TileAttributes - 2; i++)
        {
            EntityEntries[i] = ListingParent.GetChild(i + TileAttributes + 2).GetComponent<EditListing>().ToDataEntry();
        }
        Editor.TileClipboard = TileEntries;
        Editor.TileEntityClipboard = EntityEntries;
    }

    /// <summary>
    /// Writes the last copied entries into this tile and its entity. The SetData overrides match
    /// entries by name, so entries a tile does not know are skipped.
    /// </summary>
    public void Paste()
    {

        EditTile.SetData(Editor.TileClipboard);
        EditTile.UpdateSprite();
        if (EditTile.entity)
        {
            EditTile.entity.SetData(Editor.TileEntityClipboard);
            EditTile.entity.UpdateSprite();
        }

    }
}
