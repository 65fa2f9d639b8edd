// The jobs as a player plays them: the host program on typed commands, against the game server
// stand-in, each test with a fresh game (its own processes and save folder).
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Every test runs the host through a fresh Game and reads its printed tree and request record.
/// </summary>
public class PlayTests
{
    /// <summary>The tutorial as a player follows it: tap for the starting gold, upgrade the staff,
    /// then the desks, then tap to speed the staff up.</summary>
    const string Tutorial = "wait 5; tap 375 600; wait 2; click Canvas/GuildManager/btn1; wait 3; "
        + "click Canvas/GuildManager/btn2; wait 3; tap 375 600; wait 1";

    /// <summary>
    /// Text takes the first line, anywhere in the output, whose whole content is the name followed
    /// by a quoted value, and returns that value, or an empty string if no line matches.
    /// </summary>
    static string Text(string shown, string name) =>
        Regex.Match(shown, "^ *" + name + " \"(.*)\"$", RegexOptions.Multiline).Groups[1].Value;

    [Fact]
    public void LoadingRegistersLogsInAndOpensTheMainScene()
    {
        using var game = new Game();
        // After 3.2 s, the loading bar is sampled eight times about a thirtieth of a second apart,
        // then the whole tree is shown.
        string shown = game.Play("wait 3.2" + string.Concat(Enumerable.Repeat("; wait 0.0333; show Canvas/bar", 8)) + "; wait 2; show");
        var progress = Regex.Matches(shown, "txt_bfb \"(\\d+)%\"").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        // There must be at least two samples, and the last must be 100.
        Assert.True(progress.Count > 1 && progress.Last() == 100, string.Join(",", progress));
        Assert.Equal(progress.OrderBy(p => p), progress);
        // The main panel must appear after the last 100% sample.
        Assert.Contains("MainPanel", shown.Substring(shown.LastIndexOf("100%")));
        var paths = game.Record.Split('\n').Select(l => l.Split(' ')[0]).ToList();
        // The register request must come before the login request.
        Assert.True(paths.IndexOf("/register") >= 0 && paths.IndexOf("/register") < paths.IndexOf("/api/RtGameLogin"));
    }

    [Fact]
    public void KitchenAndMainScreenShowTheLevelOneRows()
    {
        using var game = new Game();
        string shown = game.Play("wait 5; show Canvas/ui_topbar; show Canvas/ui_panels; show kitchen");
        // The three row costs are the txt_gold lines directly followed by an img_gray line.
        Assert.Equal(new[] { "50", "80", "100" }, Regex.Matches(shown, "txt_gold \"(\\d+)\"\\n *img_gray").Select(m => m.Groups[1].Value));
        Assert.Equal(3, Regex.Matches(shown, "txt_lv \"Lv.1\"").Count);
        // Text returns the first match, which is the top bar's gold and not a row cost.
        Assert.Equal("0", Text(shown, "txt_gold"));
        Assert.Equal("2/秒", Text(shown, "txt_gold_sec"));
        Assert.Equal("Lv.1", Text(shown, "txt_kitchen_lv"));
        // The four-space indent matches the desks at their depth in the kitchen tree.
        foreach (var desk in new[] { "14_4", "14_10", "8_6" }) Assert.Contains("    " + desk + " @", shown);
        Assert.Contains("  chef_1 @", shown);
        Assert.Contains("waiter_1 @", shown);
        Assert.Contains("shebei_1_1(Clone)", shown);
        Assert.Contains("wall_", shown);
    }

    [Fact]
    public void SavedGameAndAccountStayAcrossRestarts()
    {
        using var game = new Game();
        // The tutorial runs once; the second Play is a restart on its save.
        game.Play(Tutorial);
        string shown = game.Play("wait 5; show Canvas/ui_topbar; show Canvas/ui_panels");
        Assert.Equal("20", Text(shown, "txt_gold"));
        Assert.Equal(new[] { "Lv.1", "Lv.2", "Lv.2" }, Regex.Matches(shown, "txt_lv \"(.*)\"").Select(m => m.Groups[1].Value));
        var paths = game.Record.Split('\n').Select(l => l.Split(' ')[0]).ToList();
        Assert.Equal(1, paths.Count(p => p == "/register"));
        // One register across both runs but two logins: the restart reuses the account.
        Assert.Equal(2, paths.Count(p => p == "/api/RtGameLogin"));
    }

    [Fact]
    public void EachDishPaysWhatTheDesksFoodAndStaffGive()
    {
        using var game = new Game();
        // The panels are sampled forty times, once a second, after the tutorial.
        string shown = game.Play(Tutorial + string.Concat(Enumerable.Repeat("; wait 1; show Canvas/ui_panels", 40)) + "; show Canvas/ui_topbar");
        var flying = Regex.Matches(shown, "txt_gold_fly\\(Clone\\) \"(.*)\"").Select(m => m.Groups[1].Value).Distinct().ToList();
        // The expected value per dish is computed from the tables by RuleTests, not typed in.
        int dish = (int)RuleTests.TutorialDishGold();
        Assert.Equal(new[] { "+" + dish }, flying);
        // The gold is read from the last top bar shown.
        int gold = int.Parse(Text(shown.Substring(shown.LastIndexOf("ui_topbar")), "txt_gold"));
        // The gold must rise above the 20 left after the tutorial, and by a whole number of
        // dishes.
        Assert.True(gold > 20 && (gold - 20) % dish == 0, "gold " + gold);
    }
}
