/*
 * A collectible Boulder variant whose PointTier picks its tint. The Player takes it by walking
 * into it, which destroys the gem and lets the Player move in. PointTier is saved, loaded and
 * edited as the "Value" attribute.
 */
using UnityEngine;

public class Gem : Boulder
{
    public int PointTier;

    public override void Awake()
    {
        Type = "Gem";
        // A tier of 0 means none was set, so a tier from 1 to 5 is drawn; Random.Range with ints
        // excludes the upper bound 6.
        if (PointTier == 0)
        {
            PointTier = Random.Range(1, 6);
        }
        MoveSpeed = 0.2f;
    }

    public override bool Interaction(TileEntity Entity, Vector2Int Dir)
    {
        if (Entity.Type == "Player")
        {
            ProperDestroy();
            return true;
        }
        return false;
    }

    public override void UpdateSprite()
    {
        Color32 ColorTier;
        // Tiers map by absolute value: 1 green, 2 yellow, 3 blue, 4 magenta, 5 red, anything else
        // white, so -2 is also yellow.
        if (Mathf.Abs(PointTier) == 1)
        {
            ColorTier = new Color32(0,255,0,255);
        }
        else if (Mathf.Abs(PointTier) == 2)
        {
            ColorTier = new Color32(255, 255, 0, 255);
        }
        else if (Mathf.Abs(PointTier) == 3)
        {
            ColorTier = new Color32(0, 0, 255, 255);
        }
        else if (Mathf.Abs(PointTier) == 4)
        {
            ColorTier = new Color32(255, 0, 255, 255);
        }
        else if (Mathf.Abs(PointTier) == 5)
        {
            ColorTier = new Color32(255, 0, 0, 255);
        }
        else
        {
            ColorTier = new Color32(255, 255, 255, 255);
        }
        SpriteRenderer sprend = GetComponent<SpriteRenderer>();
        sprend.sprite = GameMaster.master.CurrentTheme.Gem;
        sprend.color = ColorTier;
    }

    public override DataEntry[] GetData()
    {
        return new DataEntry[]
        {
            new DataEntry("PointTier",PointTier.ToString())
        };
    }
    public override void SetData(DataEntry[] dataEntries)
    {
        foreach (DataEntry dataEntry in dataEntries)
        {
            if (dataEntry.Name == "PointTier")
            {
                PointTier = int.Parse(dataEntry.Data);
            }
        }
    }

    public override EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[]
    {
            new EditListingInfo("Value","PointTier",PointTier.ToString(),"1, 5",EditListingInfo.EditListingType.Integer)
    };
    }
}
