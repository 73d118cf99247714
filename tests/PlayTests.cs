/*
 * Builds small levels from rows of tile codes with Play, then drives them with Step and Run
 * commands (hold, wait, click) and reads the rendered grid through Row or the whole Screen. Until
 * polls a condition and returns a count that some tests bound to time restarts.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void MoveOneTileAStepBlockedByWallsDoorsAndTheEdge()
    {
        // Rows are listed top to bottom and Row(0) is the last one, so "12151" is Row(1): 1 shows
        // '.', 2 '@', 5 '|'.
        Play("00000", "01010", "12151", "00000");
        Assert.Contains("PopupText: \"Hey! use WASD/arrows", Screen);
        Assert.Equal(".@.|.", Row(1));

        // W moves the player into the open cell above, then D is blocked by the wall at its right,
        // giving "#@#.#".
        Step("W D");
        Assert.Equal("#@#.#", Row(2));
        Step("S");
        Step("D");
        Step("D");
        // Back in row 1, the player is stopped by the door at column 3, and W is stopped by the
        // wall above column 2.
        Step("W");
        Assert.Equal("..@|.", Row(1));
        Run("wait 30");
        Assert.InRange(Camera.main.transform.position.x, 1.9f, 2f);
        // The third A does nothing, because the player is already at column 0, the grid's edge.
        Step("A");
        Step("A");
        Step("A");
        Assert.Equal("@..|.", Row(1));
        Run("wait 60");
        Assert.DoesNotContain("PopupText", Screen);
    }

    [Fact]
    public void PlayerBreaksABreakableAndABoulderRestsOnOne()
    {
        Play("00000", "00700", "00600", "02610", "00000");
        Run("wait 20");
        // After settling, the boulder from the 7 in row 3 is still held up by the breakable
        // beneath it.
        Assert.Equal("##O##", Row(3));

        Step("D");

        Assert.Equal("#.@.#", Row(1));
        Assert.Equal("##%##", Row(2));
    }

    [Fact]
    public void FallingBoulderKillsThePlayerAndTheLevelRestartsButARestingOneDoesNot()
    {
        Play("000", "070", "010", "020", "000");
        Assert.True(Until(() => !Row(1).Contains("@")) > 0);
        // The restart is seen when the boulder is back at row 3, which takes 14 to 16 counts after
        // the player dies.
        int restart = Until(() => Row(3) == "#O#");
        Assert.InRange(restart, 14, 16);
        Assert.Equal("#@#", Row(1));

        // Here the boulder starts directly on the player, so it never falls and W is simply
        // blocked.
        Play("000", "070", "020", "000");
        Run("wait 20");
        Step("W");
        Assert.Equal("#O#", Row(2));
        Assert.Equal("#@#", Row(1));
    }

    [Fact]
    public void GemsFallAndAreCollectedWhenFallenOnOrWalkedInto()
    {
        Play("00000", "08000", "01000", "02180", "00000");
        Run("wait 20");
        // The gem from row 3 falls down column 1 onto the player and is gone, while the one in row
        // 1 is collected by walking into it.
        Assert.Equal("#.###", Row(3));
        Assert.Equal("#@.*#", Row(1));

        Step("D");
        Step("D");

        Assert.Equal("#..@#", Row(1));
    }

    [Fact]
    public void EnemiesTurnBackKillOnTouchAndDieUnderAFallingBoulder()
    {
        Play("0000000", "02111{9&Direction☺1♥}0", "0000000");
        Run("wait 12");
        Assert.Equal("#@..X.#", Row(1));
        Assert.True(Until(() => !Row(1).Contains("@")) > 0);

        Play("0000", "0290", "0000");
        Step("D");
        Assert.Equal("#.X#", Row(1));

        Play("00000", "07000", "01000", "09020", "00000");
        Run("wait 40");
        Assert.Equal("#O#@#", Row(1));
        Assert.DoesNotContain("X", Screen);
    }

    [Fact]
    public void ButtonOpensItsDoorNextTickUntilLeftAndEndBlocksAllButThePlayer()
    {
        Play("0000000", "0000070", "02{4&Signal☺3♥}{5&Signal☺3♥}130", "0000000");
        Run("hold D");
        // The door at column 3 shows '/' one wait after D is held, and shows '|' again once the
        // player has moved past the button; the boulder then rests on the end tile.
        Assert.Equal("#@=|.E#", Row(1));
        Run("wait 1");
        Assert.Equal('/', Row(1)[3]);

        Run("wait 6");
        Step("D");
        Assert.Equal("#._@.E#", Row(1));
        Step("D");
        Step("A");
        Assert.Equal("#._|@E#", Row(1));
        Assert.Equal("#####O#", Row(2));
    }

    [Fact]
    public void ReachingTheEndShowsTheWinMenuAndStopsTheGame()
    {
        Play("0000", "0230", "0000");

        Step("D");
        // After the win, A no longer moves the player off the end tile.
        Step("A");

        Assert.Contains("Panels: WinMenu", Screen);
        Assert.Equal("#.@#", Row(1));
    }

    [Fact]
    public void RestartPauseResumeAndBackToTheMenu()
    {
        Play("00000", "02110", "00000");
        Step("D");
        Run("hold R");
        Assert.True(Until(() => Row(1) == "#@..#") > 10);

        // While paused, holding D for 10 leaves the player at its start.
        Run("click GameMaster Menu Pause", "hold D 10");
        Assert.Contains("Panels: PauseMenu", Screen);
        Assert.Equal("#@..#", Row(1));
        Run("click GameMaster Menu Play");
        Step("D");
        Assert.Equal("#.@.#", Row(1));

        Run("click GameMaster Restart");
        Assert.Equal("#@..#", Row(1));
        Run("click GameMaster BackToMainMenu");
        Assert.Contains("Scene: Menu", Screen);
    }
}
