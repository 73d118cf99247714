/*
 * A sprite set asset for one visual theme, created from the asset menu. Tiles and entities read
 * the sprite for their state from GameMaster's CurrentTheme, and GetSpriteByString maps a Type
 * name to a sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Theme", menuName = "TileScriptables/Theme", order = 1)]
public class TileTheme : ScriptableObject
{
    [Header("Tile")]
    public Sprite Empty, Full, End, Button, Button_Pressed, DoorV, DoorV_Open, DoorH, DoorH_Open;

    [Header("Entities")]
    public Sprite Breakable, Boulder, Gem, Player, Enemy;

    public Sprite GetSpriteByString(string s)
    {
        if (s == "Empty")
        {
            return Empty;
        }
        else if (s == "Full")
        {
            return Full;
        }
        else if (s == "End")
        {
            return End;
        }
        else if (s == "Button")
        {
            return Button;
        }
        else if (s == "Door")
        {
            // Door maps to the closed vertical sprite.
            return DoorV;
        }
        else if (s == "Breakable")
        {
            return Breakable;
        }
        else if (s == "Boulder")
        {
            return Boulder;
        }
        else if (s == "Gem")
        {
            return Gem;
        }
        else if (s == "Player")
        {
            return Player;
        }
        else if (s == "Enemy")
        {
            return Enemy;
        }
        else
        {
            // Unknown names fall back to the Full sprite.
            return Full;
        }
    }
}
