/*
 * Base grid cell: it holds its coordinates and at most one entity, decides who may enter and draws
 * itself from the current theme. Subclasses override the virtual hooks. GetDataFormatted and
 * SetDataFormatted turn the GetData and SetData entries into one text string and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour
{
    public string Type = "Empty";
    public Vector2Int Coords;
    public TileEntity entity;
    public virtual void Awake()
    {
    Type = "Empty";

    }

    /// <summary>
    /// Base rule: a "Full" tile blocks every entity, and any other type admits all.
    /// </summary>
    public virtual bool DenyEntryFor(TileEntity EnteranceEntity)
    {
        if (Type == "Full")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The format is "&amp;", then name☺data pairs joined by ☻, closed by ♥; with no entries the
    /// result is empty. Example: a Door gives "&amp;Horizontal☺False☻Signal☺0♥".
    /// </summary>
    public string GetDataFormatted()
    {
        DataEntry[] entries = GetData();
        string DataString = "";
        if (entries.Length > 0)
        {
            DataString += "&";
            bool first = true;
            foreach (DataEntry ENTRY in entries)
            {
                if (!first)
                {
                    DataString += "☻";
                }
                else
                {
                    first = false;
                }
                DataString += ENTRY.Name + "☺" + ENTRY.Data;
            }
            DataString += "♥";
        }
        return DataString;
    }
    public virtual DataEntry[] GetData()
    {
        return new DataEntry[0];
    }

    public void SetDataFormatted(string DataString)
    {
        DataEntry[] Entries = new DataEntry[0];
        // Drops the first and last characters, the & and ♥ markers. The string therefore needs at
        // least two characters, and each pair needs a ☺.
        DataString = DataString.Substring(1, DataString.Length - 2);
        string[] Enters = DataString.Split(new string[] { "☻" }, System.StringSplitOptions.None);
        for (int i = 0; i < Enters.Length; i++)
        {
            string[] Ents = Enters[i].Split(new string[] { "☺" }, System.StringSplitOptions.None);
            // The array grows by one copy per entry.
            DataEntry[] NewEntry = new DataEntry[(Entries.Length + 1)];
            Entries.CopyTo(NewEntry, 0);
            NewEntry[Entries.Length] = new DataEntry(Ents[0], Ents[1]);
            Entries = NewEntry;
        }
        SetData(Entries);
    }
    public virtual void SetData(DataEntry[] dataEntries)
    {

    }

    public virtual EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[0];
    }
    public virtual void UpdateSprite()
    {
        if (Type == "Full")
        {
            GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Full;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Empty;
        }
    }

    /// <summary>
    /// Called by TileEntity.SetTile each time an entity arrives.
    /// </summary>
    public virtual void NewEntity(TileEntity entity)
    {
        return;
    }

    public virtual void LogicUpdate()
    {
        return;
    }
}
