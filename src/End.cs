/*
 * The goal tile: only the Player may enter it, and a Player arriving calls Win.
 */
using UnityEngine;

public class End : Tile
{
    public override void Awake()
    {
        Type = "End";
    }

    public override bool DenyEntryFor(TileEntity EnteranceEntity)
    {
        return EnteranceEntity.Type != "Player";
    }

    public override void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.End;
    }

    /// <summary>
    /// SetTile calls this when a move starts, so Win fires before the Player's slide into the tile
    /// finishes.
    /// </summary>
    public override void NewEntity(TileEntity entity)
    {
        if (entity.Type == "Player")
        {
            GameMaster.master.Win();
        }
    }
}
