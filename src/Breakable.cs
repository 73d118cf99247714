/*
 * An entity that vanishes when walked into: its Interaction destroys it and returns true, which
 * lets the mover step into the freed tile.
 */
using UnityEngine;

public class Breakable : TileEntity
{
    public void Start()
    {
        Type = "Breakable";
    }

    public override bool Interaction(TileEntity Entity, Vector2Int Dir)
    {
        if (ByPlayer && Entity.Type == "Player")
        {
            ProperDestroy();
            return true;
        }
        else if (Entity.Type == "Boulder")
        {
            if ((ByBoulderWithSpeed && (((Boulder)Entity).Speed)) || ByBoulderWithoutSpeed)
            {
                ProperDestroy();
                return true;
            }
        }
        return false;
    }

    public override void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Breakable;
    }

    /// <summary>
    /// These flags are private and unserialized, so with the values below only a Player breaks it;
    /// a Boulder would need either its Speed flag with ByBoulderWithSpeed or the speed-free flag.
    /// </summary>
    bool ByBoulderWithoutSpeed = false;
    bool ByBoulderWithSpeed = false;
    bool ByPlayer = true;
}
