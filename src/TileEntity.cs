/*
 * Base class for everything that occupies a tile and moves on the grid. AttemptMove checks the
 * neighbouring tile: a free cell starts the Move coroutine, while an occupied one asks the
 * occupant's Interaction whether the mover may enter. Move claims the new tile at once through
 * SetTile, then slides the sprite using timer, which Update advances each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileEntity : MonoBehaviour
{
    public string Type = "Def";
    public float MoveSpeed = 0.2f;
    public Tile tile;
    public bool Moving = false;
    public float timer = 0;
    public bool Interactable = true;
    /// <summary>
    /// Kept so ProperDestroy and Player.Die can stop a slide in progress.
    /// </summary>
    public IEnumerator MoveEnumerator;

    public void Update()
    {
        // Stops adding once it passes 3600 seconds; Move resets it to 0 before each slide.
        if (timer < 3600)
        {
            timer += Time.deltaTime;
        }
    }

    /// <summary>
    /// True only if the neighbour exists, admits this entity and is empty.
    /// </summary>
    public bool CheckMove(Vector2Int dir)
    {
        if (GameMaster.master.GetTile(tile.Coords + dir))
        {
            Tile Ntile = GameMaster.master.GetTile(tile.Coords + dir);
            if (!Ntile.DenyEntryFor(this)) {
                if (Ntile.entity == null)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Default reaction when another entity moves in: this one is destroyed, and true lets the
    /// mover take the cell.
    /// </summary>
    public virtual bool Interaction (TileEntity Entity, Vector2Int Dir)
    {
        ProperDestroy();
        return true;
    }
    public virtual bool AttemptMove(Vector2Int dir)
    {
        if (!Moving && CheckMove(dir))
        {
            MoveEnumerator = Move(dir,this.tile.Coords);
            StartCoroutine(MoveEnumerator);
            return true;
        }
        else if (!Moving && GameMaster.master.GetTile(tile.Coords + dir)){
            Tile Ntile = GameMaster.master.GetTile(tile.Coords + dir);
            if (!Ntile.DenyEntryFor(this))
            {
                // Non-interactable occupants simply block the move.
                if (Ntile.entity.Interactable)
                {
                    if (Ntile.entity.Interaction(this, dir))
                    {
                        MoveEnumerator = Move(dir, this.tile.Coords);
                        StartCoroutine(MoveEnumerator);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool SetTile(Tile newtile, bool SetLocation = true)
    {
        if (newtile != null)
        {
            if (tile != null)
            {
                tile.entity = null;
            }
            transform.parent = newtile.transform;
            // A z of -1 puts the entity in front of its tile.
            transform.position = newtile.transform.position + new Vector3(0, 0, -1);
            tile = newtile;
            tile.entity = this;
            tile.NewEntity(this);
            return true;
        }
        return false;
    }

    public virtual void LogicUpdate()
    {

    }

    public virtual void UpdateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = GameMaster.master.CurrentTheme.Boulder;
    }

    public virtual IEnumerator Move(Vector2Int dir, Vector2Int Origin)
    {
        Moving = true;
        timer = 0;
        // Occupancy moves before the slide, so the target cell is taken at once and other entities
        // see it as full during the animation.
        SetTile(GameMaster.master.GetTile(tile.Coords + dir),false);
        while (timer < MoveSpeed)
        {
            // A linear slide from Origin, which relies on tile world positions equalling their
            // Coords. Example: Origin (2,3), dir (1,0), MoveSpeed 0.2 and timer 0.1 give (2.5,3).
            Vector2 pos = (Vector2)Origin + (Vector2)dir * (timer / MoveSpeed);
            transform.position = new Vector3(pos.x, pos.y, -1);
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the exact tile position, since the last frame's timer rarely lands exactly on
        // MoveSpeed.
        transform.position = tile.transform.position + new Vector3(0, 0, -1);
        Moving = false;
    }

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
        DataString = DataString.Substring(1, DataString.Length - 2);
        string[] Enters = DataString.Split(new string[] { "☻" }, System.StringSplitOptions.None);
        for (int i = 0; i < Enters.Length; i++)
        {
            string[] Ents = Enters[i].Split(new string[] { "☺" }, System.StringSplitOptions.None);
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

    public void ProperDestroy()
    {
        if (MoveEnumerator != null)
        {
            StopCoroutine(MoveEnumerator);
        }
        tile.entity = null;
        // DestroyImmediate removes the object at once rather than at the end of the frame.
        DestroyImmediate(gameObject);
    }

    public virtual EditListingInfo[] GetEditListingInfo()
    {
        return new EditListingInfo[0];
    }
}
