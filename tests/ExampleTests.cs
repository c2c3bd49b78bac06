/*
 * Plays the scripted example end to end through Program.Run, collecting every printed line, then
 * checks the order of the log and the final game state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void ExampleGoesFromTheMenuToFloorOnePicksAWeaponAndClearsTheFirstRoom()
    {
        EngineHost.Reset();
        PlayerHealth.Restart();
        PlayerHealth.rushMode = false;
        var lines = new List<string>();

        Assert.True(Program.Run(lines.Add));

        // Each index is the first matching line, or -1 when none matches, so the chain of
        // comparisons also fails if a stage never printed.
        int menu = lines.FindIndex(l => l.StartsWith("menu")), floor = lines.FindIndex(l => l.Contains("(floor 1)"));
        int pick = lines.FindIndex(l => l.Contains("picking")), cleared = lines.FindIndex(l => l.EndsWith("ROOM CLEARED"));
        Assert.True(menu == 0 && menu < floor && floor < pick && pick < cleared, string.Join("\n", lines));
        Assert.DoesNotContain("perks []", lines[cleared]);
        Assert.NotEqual("PUNCH", WeaponSwitch.currentGun);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, EnemiesCount.encount);
        Assert.Null(Object.FindObjectOfType<EnemyController>());
    }
}
