using UnityEngine;

/// <summary>
/// Falls while the tile below is free. Speed tells whether its last try to fall moved it, so only
/// a falling boulder strikes what it lands on.
/// </summary>
public class Boulder : TileEntity
{
    public bool Speed;

    public virtual void Awake()
    {
        MoveSpeed = 0.2f;
        Type = "Boulder";
    }

    public override void LogicUpdate()
    {
        if (!Moving)
        {
            Speed = AttemptMove(Vector2Int.down);
        }
    }

    /// <summary>
    /// Nothing walks into a boulder.
    /// </summary>
    public override bool Interaction(TileEntity Entity, Vector2Int Dir)
    {
        return false;
    }
}
