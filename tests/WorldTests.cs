/*
 * Runs short game scripts that move the car and step time, then reads the positions of the jet,
 * road tiles and clouds from the dumps. The jet appears only while the car is above the JetOnSky
 * height and then leaves. Road tiles lie 300 apart and follow the car. ClearAndBuild lays them out
 * again from the car's position.
 */
using System.Linq;
using Xunit;

public class WorldTests {
    [Fact]
    public void JetChasesAHighCarThenFliesOffAndHides() {
        var game = new Game("set Manager GameSettings.JetOnSky 100\nset Car PlayerCar.CurrentState WaitForStop\nwait 0.1\nshow Manager\n"
            + "set Car Transform.position 0,150,400\nwait 1\nshow Manager/Jet\nset Car Transform.position 0,50,600\nwait 1\nshow Manager/Jet\nwait 3\nshow Manager\n");
        var jet = game.Output.Split('\n').Where(l => l.StartsWith("Manager/Jet")).ToArray();
        Assert.Equal(2, jet.Length);
        // With the car at (0, 150, 400), the jet holds at an offset of (-30, -10, +20) from it.
        Assert.Equal("Manager/Jet (-30, 140, 420)", jet[0]);
        // After the car drops to 50, below the 100 threshold, the jet moves away. Three seconds
        // later the final dump of Manager no longer lists it, leaving two jet lines in all.
        Assert.NotEqual(jet[0], jet[1]);
    }

    [Fact]
    public void JetStaysHiddenWhenJetOnSkyIsZero() {
        var game = new Game("set Manager GameSettings.JetOnSky 0\nset Car PlayerCar.CurrentState WaitForStop\nset Car Transform.position 0,150,400\nwait 1\nshow Manager\n");
        Assert.DoesNotContain("Manager/Jet", game.Output);
    }

    [Fact]
    public void RoadAndCloudsFollowTheCarAndAreRebuilt() {
        var game = new Game("show World\nset Car Transform.position 0,0,1000\nwait 0.1\nshow World\n"
            + "set Car Transform.position 0,0,0\ncall Manager WorldMaker.ClearAndBuild\nshow World\n");
        // Each show of World starts with the root line, so pieces 1 to 3 hold the three dumps.
        var shows = game.Output.Split("World (0, 0, 0)\n");
        Assert.Equal(new[] { -20, 280, 580, 880 }, Tiles(shows[1]));
        Assert.Equal(3, shows[1].Split("World/Cloud").Length - 1);
        // With the car at z 1000 the tiles run from 580 to 1780: five tiles instead of four.
        Assert.Equal(new[] { 580, 880, 1180, 1480, 1780 }, Tiles(shows[2]));
        Assert.Equal(new[] { -20, 280, 580, 880 }, Tiles(shows[3]));
    }

    static int[] Tiles(string show) =>
        show.Split('\n').Where(l => l.StartsWith("World/Tile (")).Select(l => int.Parse(l.Split(", ")[2].TrimEnd(')'))).ToArray();

    [Fact]
    public void CloudsStackBelowACarFallingFromAbove() {
        var game = new Game("set Car Transform.position 0,750,0\nwait 0.1\nset Car Transform.position 0,700,400\nshow World\n");
        // The replace lets either cloud name match. Below a car at height 700, clouds sit at
        // height 500 at z 700 and z 900.
        Assert.Contains("World/Cloud1 (-40, 500, 700)", game.Output.Replace("Cloud2", "Cloud1"));
        Assert.Contains("World/Cloud1 (-40, 500, 900)", game.Output.Replace("Cloud2", "Cloud1"));
    }
}
