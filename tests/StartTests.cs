using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The start: the example's scenes and prefabs played from the main menu to the end of the last level.</summary>
public class StartTests : EngineTest
{
    [Fact]
    public void PlayingTheExamplePutsTheNewTimeIntoTheScoreFileAtItsPlace()
    {
        string[] before = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "jewels_Data/tcj-scores.txt"));
        UseScores(before);
        var printed = new List<string>();

        Game.Setup();
        Game.Play(printed.Add);

        int time = (int)(Manager.gameDuration + Manager.nrDies * 10);
        int place = Enumerable.Range(0, 10).FirstOrDefault(i => int.Parse(before[2 * i + 1]) > time, 9);
        string[] expected = before.Take(2 * place).Concat(new[] { "ABC", time.ToString() }).Concat(before.Skip(2 * place)).Take(20).ToArray();
        Assert.Equal(expected, Scores());
        Assert.Contains(printed, line => line.Contains($"{place + 1}. ABC"));
    }
}
