/*
 * Checks that Level.FromString reads back every field ToString writes, and that a string cut off
 * after Theme throws an index error.
 */
using System;
using Xunit;

public class LevelTests
{
    [Fact]
    public void FromStringReadsWhatToStringWrites()
    {
        Level level = new Level { name = "cave", ThemeInt = 1, Width = 2, Height = 3, TileData = "5&Horizontal☺True☻Signal☺3♥1" };

        Level back = Level.FromString(level.ToString());

        Assert.Equal("cave", back.name);
        Assert.Equal(1, back.ThemeInt);
        Assert.Equal(2, back.Width);
        Assert.Equal(3, back.Height);
        Assert.Equal("5&Horizontal☺True☻Signal☺3♥1", back.TileData);
        Assert.Throws<IndexOutOfRangeException>(() => Level.FromString("Name[LSS2]cave[LSS1]Theme"));
    }
}
