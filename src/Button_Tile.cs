/*
 * A floor tile that drives a numbered signal channel while something stands on it. It admits every
 * entity, and each LogicUpdate writes whether it is occupied into GameMaster's NewSignals for its
 * channel. The sprite shows pressed while occupied.
 */
using UnityEngine;

public class Button_Tile : Tile
{
    public int Signal = 0;
    public override void Awake()
    {
        Type = "Button";
    }

    public override bool DenyEntryFor(TileEntity EnteranceEntity)
    {
        return false;
    }

    public override void UpdateSprite()
    {
        if (entity == null)
        {
            GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Button;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Button_Pressed;
        }
    }

    public override void LogicUpdate()
    {
        // Once a pressed button on this channel has marked SignalsSet, later buttons on the same
        // channel skip this block, so an empty button cannot overwrite the true. With no button
        // pressed, each one writes false.
        if (!GameMaster.master.SignalsSet[Signal])
        {
            if (entity != null)
            {
                GameMaster.master.SignalsSet[Signal] = true;
            }
            GameMaster.master.NewSignals[Signal] = entity != null;
        }
        UpdateSprite();
    }

    public override DataEntry[] GetData()
    {
        return new DataEntry[]
        {
            new DataEntry("Signal",Signal.ToString())
        };
    }

    public override void SetData(DataEntry[] dataEntries)
    {
        foreach (DataEntry dataEntry in dataEntries)
        {
            if (dataEntry.Name == "Signal")
            {
                // int.Parse throws on non-numeric text; entries with other names are ignored but
                // are still logged.
                Signal = int.Parse(dataEntry.Data);
            }
            Debug.Log("Got signal: " + dataEntry.Name + " with the value of " + dataEntry.Data);
        }
    }

    public override EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[]
    {
            new EditListingInfo("Signal","Signal",Signal.ToString(),"0, 99",EditListingInfo.EditListingType.Integer)
    };
    }
}
