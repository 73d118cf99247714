/*
 * Starts at the menu, opens a new level in the editor, and paints one wall with the mouse.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuThenNewLevelInTheEditorThenAWallPainted()
    {
        string menu = Run("show");
        Run("click MenuMaster EditNew");
        string editor = Run("show");
        string emptyRow = new string('.', 50);

        // The editor grid is 50 wide with rows 0 to 49, so mouse 3 2 paints column 3 of row 2.
        Run("click \"PlaceRow: Full\" SetEdit", "mouse 3 2 left");

        Assert.Contains("Scene: Menu", menu);
        Assert.Contains("Scene: Editor", editor);
        Assert.Contains("  49 " + emptyRow, editor);
        Assert.Contains("   0 @" + emptyRow.Substring(1), editor);
        Assert.DoesNotContain("  50 ", editor);
        Assert.Equal("...#" + emptyRow.Substring(4), Row(2));
    }
}
