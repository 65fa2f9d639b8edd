// The game's other scripts (J30-J32), each started as its scene would start it: `spawn` of its view into
// the running game scene, then played through the host and read from what `show` prints.
using System.Linq;
using Xunit;
using static Game;

public class DemoTests
{
    const string Yellow = "RGBA(1.000, 0.922, 0.016, 1.000)", Blue = "RGBA(0.000, 0.000, 1.000, 1.000)",
        Green = "RGBA(0.000, 1.000, 0.000, 1.000)", Red = "RGBA(1.000, 0.000, 0.000, 1.000)";

    [Fact]
    public void WorkersCarryEveryTileOfTheTemplateAndEachTapAddsOne()
    {
        using var game = new Game();
        string shown = game.Play("wait 5; spawn demo/GongRenMain" + string.Concat(Enumerable.Repeat("; tap 375 1200", 8))
            + "; wait 5; show GongRenMain");
        var placed = All(shown, @"^  Cube\(Clone\) (@\(.*\))$");
        Assert.Equal(9, placed.Length);
        Assert.Equal(9, placed.Distinct().Count());
        Assert.DoesNotContain("floor", shown);
    }

    [Fact]
    public void SliderDrivesTheClockOfThePlannedColoursAndTheCubeBatches()
    {
        using var game = new Game();
        const string colour = "; show ExampleOccurrences; show Cube";
        string shown = game.Play("wait 5; spawn demo/chronos/ExampleSlider; spawn demo/chronos/ExampleOccurrences; "
            + "spawn demo/chronos/ExamplePhysics; show ExampleSlider" + colour + "; wait 0.8; show Cube; wait 0.4; show Cube; "
            + "slide ExampleSlider 2; show ExampleSlider; wait 2.5" + colour + "; wait 1" + colour + "; wait 1.5" + colour
            + "; slide ExampleSlider -2; show ExampleSlider; wait 1" + colour + "; wait 1.5" + colour + "; wait 1.5" + colour);
        Assert.Equal(new[] { "Root (= 1.0 = 1.0)", "Root (= 2.0 = 2.0)", "Root (= -2.0 = -2.0)" }, All(shown, "^  Text \"(.*)\"$"));
        Assert.Equal(new[] { Yellow, Blue, Green, Red, Green, Blue, Yellow }, All(shown, @"^ExampleOccurrences @\S+ (.*)$"));
        var cubes = All(shown, @"^Cube (@\S+)");
        Assert.Equal(cubes[0], cubes[1]);
        Assert.Equal(5, cubes.Take(6).Distinct().Count());
        Assert.Single(cubes.Skip(5).Distinct());
    }

    [Fact]
    public void TestScriptsMoveByAxisSetTheAnimatorAndWalkTheGridToTheTarget()
    {
        using var game = new Game();
        string shown = game.Play("wait 5; spawn demo/CCTest; spawn demo/ActTest; spawn demo/AstarAiMove; show CCTest; show ActTest; "
            + "axis Horizontal 1; wait 1.9; show CCTest; show ActTest; wait 0.2; show ActTest; wait 3.5; show AstarAiMove");
        var moved = All(shown, @"^CCTest (@\S+)");
        Assert.NotEqual(moved[0], moved[1]);
        Assert.Equal(new[] { "1", "1", "2" }, All(shown, @"^ActTest @\S+ act=(\d+)$"));
        Assert.Equal(All(shown, @"^  mover (@\S+)$"), All(shown, @"^  target (@\S+)$"));
    }
}
