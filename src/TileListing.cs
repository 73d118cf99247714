/*
 * Row for one tile string. It shows the theme sprite for the text before the first '&' ("a&b" uses
 * "a") and passes the full string to the editor on SetEdit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileListing : Listing
{
    public string TileString;
    public Image TileImage;

    public void SetEdit()
    {
        Editor.editor.SetEdit(TileString);
    }
    public override void Set()
    {
        TileImage.sprite = GameMaster.master.CurrentTheme.GetSpriteByString(TileString.Split(new[] {'&' })[0]);
    }
}
