/*
 * A tile that blocks entry while closed and opens when its signal channel is on. Each LogicUpdate
 * reads Signals, not the NewSignals that buttons write, then sets Open and redraws. Horizontal
 * only picks between the horizontal and vertical sprite pairs. GetData and SetData carry
 * Horizontal and Signal as text.
 */
using UnityEngine;

public class Door : Tile
{
    public int Signal = 0;
    public bool Open;
    public bool Horizontal;
    public override void Awake()
    {
        Type = "Door";
    }

    public override bool DenyEntryFor(TileEntity EnteranceEntity)
    {
        // Closed doors refuse every entity; open ones admit all.
        return !Open;
    }

    public override void UpdateSprite()
    {
        if (!Open)
        {
            if (!Horizontal)
            {
                GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.DoorV;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.DoorH;
            }
        }
        else
        {
            if (!Horizontal)
            {
                GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.DoorV_Open;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.DoorH_Open;
            }
        }
    }

    public override void LogicUpdate()
    {
        // An occupied door stays open even when its signal is off, so the door is not drawn closed
        // over an entity standing in it.
        Open = (GameMaster.master.Signals[Signal] || entity != null);
        UpdateSprite();
    }

    public override DataEntry[] GetData()
    {
        return new DataEntry[]
        {
            new DataEntry("Horizontal",Horizontal.ToString()),
            new DataEntry("Signal",Signal.ToString())
        };
    }

    public override void SetData(DataEntry[] dataEntries)
    {
        foreach (DataEntry dataEntry in dataEntries)
        {
            if (dataEntry.Name == "Horizontal")
            {
                // bool.Parse accepts the "True" or "False" text that GetData writes through
                // bool.ToString.
                Horizontal = bool.Parse(dataEntry.Data);
            }
            else if (dataEntry.Name == "Signal")
            {
                Signal = int.Parse(dataEntry.Data);
            }
            Debug.Log("Got signal: " + dataEntry.Name + " with the value of " + dataEntry.Data);
        }
    }

    public override EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[]
        {
            new EditListingInfo("Signal","Signal",Signal.ToString(),"0, 99",EditListingInfo.EditListingType.Integer),
            new EditListingInfo("Horizontal","Horizontal",Horizontal.ToString(),"This is purely visual",EditListingInfo.EditListingType.Boolean)
        };
    }
}
