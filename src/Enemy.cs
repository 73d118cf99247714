/*
 * A patrolling enemy that walks straight in its Direction each LogicUpdate and turns round when
 * blocked. If it walks into the Player, or the Player walks into it, the Player dies through the
 * two Interaction overrides. A Boulder or Gem landing on it from above while moving destroys it.
 */
using UnityEngine;

public class Enemy : TileEntity
{
    public void Awake()
    {
        MoveSpeed = 0.3f;
        Type = "Enemy";
    }

    public override void LogicUpdate()
    {
        // A new step is tried only once the previous slide has finished.
        if (!Moving)
        {
            Vector2Int Dirs = Vector2Int.zero;
            switch (Direction)
            {
                case 0:
                    Dirs = Vector2Int.up;
                    break;
                case 1:
                    Dirs = Vector2Int.right;
                    break;
                case 2:
                    Dirs = Vector2Int.down;
                    break;
                case 3:
                    Dirs = Vector2Int.left;
                    break;
            }
            // A Direction outside 0 to 3 leaves Dirs at zero, so the enemy stands still.
            if (Dirs.magnitude != 0)
            {
                if (!AttemptMove(Dirs))
                {
                    // Reverses by adding or subtracting 2: 1 (right) becomes 3 (left), and 2
                    // (down) becomes 0 (up). The turn uses up this update, and the new direction
                    // is tried on the next one.
                    if (Direction < 2)
                    {
                        Direction += 2;
                    }
                    else
                    {
                        Direction -= 2;
                    }
                }
            }
        }
    }

    public override bool Interaction(TileEntity Entity, Vector2Int Dir)
    {   
        if (Entity.Type == "Player") {
            Player player = (Player)Entity;
            player.Die();
        }
        else if (Entity.Type == "Boulder" || Entity.Type == "Gem")
        {
            Boulder boulder = (Boulder)Entity;
            // Dir is the mover's direction, so a negative y means the boulder is coming down onto
            // the enemy.
            if (Dir.y <= -1 && boulder.Speed)
            {
                ProperDestroy();
            }
        }
        // Always false, so the mover never takes this tile in the same move, even when the enemy
        // has just been destroyed.
        return false;
    }

    public override void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Enemy;
    }

    [Range(0, 3)]
    public int Direction = 0;

    /*
        0 - Up
        1 - Right
        2 - Down
        3 - Left

     */

    
    public override DataEntry[] GetData()
    {
        return new DataEntry[]
        {
           new DataEntry("Direction", Direction.ToString())
        };
        
    }
    public override void SetData(DataEntry[] dataEntries)
    {
        foreach (DataEntry dataEntry in dataEntries)
        {
            if (dataEntry.Name == "Direction")
            {
                Direction = int.Parse(dataEntry.Data);
            }
        }
    }

    
    public override EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[]
        {
               new EditListingInfo("Direction","Direction",Direction.ToString(),"",EditListingInfo.EditListingType.Direction)
        };
    }
}
