/*
 * The player entity: each LogicUpdate reads the keyboard and tries one grid step, and R restarts
 * through Die. Interaction decides what happens when other entities move into the player. Die
 * removes the player from the board and asks GameMaster to restart after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : TileEntity
{
    public bool InControl = true;
    public void Awake()
    {
        MoveSpeed = 0.2f;
        Type = "Player";
    }

    public override void LogicUpdate()
    {
        if (InControl)
        {
            if (Input.GetKey(KeyCode.R))
            {
                Die();
            }
            Vector2Int dir = new Vector2Int(0, 0);
            // Only the first matching key counts, in the order up, left, down, right, so diagonal
            // steps never happen.
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                dir = new Vector2Int(0, 1);
            }
            else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                dir = new Vector2Int(-1, 0);
            }
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                dir = new Vector2Int(0, -1);
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                dir = new Vector2Int(1, 0);
            }

            if (dir.magnitude != 0)
            {
                AttemptMove(dir);
            }
        }
    }
    public override bool Interaction(TileEntity Entity, Vector2Int Dir)
    {   
        if (Entity.Type == "Boulder") {
            Boulder boulder = (Boulder)Entity;
            // Dir is the mover's direction, so y <= -1 means the boulder is falling onto the
            // player; a boulder whose Speed is off does nothing.
            if (Dir.y <= -1 && boulder.Speed)
            {
                Die();
            }
        }
        else if (Entity.Type == "Gem")
        {
            Gem gem = (Gem)Entity;
            if (Dir.y <= -1 && gem.Speed)
            {
                // A moving gem landing on the player is destroyed instead.
                Entity.ProperDestroy();
            }
            else
            {
                return false;
            }
        }
        else if (Entity.Type == "Enemy")
        {
            Die();
        }
        // Returning false keeps the mover out of this tile in every case.
        return false;
    }

    public override DataEntry[] GetData()
    {
        return new DataEntry[0];
    }
    public override void SetData(DataEntry[] dataEntries)
    {
    }

    public override void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Player;
    }

    public void Die()
    {
        Debug.Log("Very dead");
        if (MoveEnumerator != null)
        {
            StopCoroutine(MoveEnumerator);
        }
        // Only the renderer is removed, so the GameObject survives to run the restart coroutine;
        // clearing the tile link frees the cell for other entities.
        Destroy(GetComponent<SpriteRenderer>());
        tile.entity = null;
        tile = null;
        InControl = false;
        StartCoroutine(Udedboi());
    }

    public IEnumerator Udedboi()
    {
        yield return new WaitForSeconds(0.5f);
        GameMaster.master.Restart();
    }
}
