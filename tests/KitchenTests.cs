// The kitchen's staff, buffs, bubbles and time away as a player plays them, through the host, each
// from a save past the tutorial set up for its case.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class KitchenTests
{
    static int[] Numbers(string shown, string pattern) =>
        Regex.Matches(shown, pattern, RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    static int Cooks(string shown) => Regex.Matches(shown, "^  chef_\\d+ @", RegexOptions.Multiline).Count;

    [Fact]
    public void SavedBuffsComeBackAndTemporaryCooksLeaveWhenTheirsEnds()
    {
        using var game = new Game();
        game.SetKitchen(("buff1003", 14), ("buff1004", 60), ("guild_update_kitchen", 1));
        string shown = game.Play("wait 5; show BuffManager; show kitchen/go_man; wait 25; show kitchen/go_man; show Canvas/ui_topbar; "
            + "wait 20; show Canvas/ui_topbar");
        Assert.Contains("icon1003", shown);
        Assert.Contains("icon1004", shown);
        var staff = shown.Split("go_man @").Skip(1).ToArray();
        Assert.Equal(1 + 2, Cooks(staff[0])); // upman 1: one cook, and two temporary ones
        Assert.Equal(1, Cooks(staff[1]));
        var gold = Numbers(shown, "^ *txt_gold \"(\\d+)\"");
        Assert.True(gold[1] > gold[0], string.Join(",", gold));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void BubbleSwipedOverACookFillsTheInspirationBar()
    {
        using var game = new Game();
        game.SetKitchen(("upmanlv", 3), ("updesklv", 2), ("guild_click_linggan_dengpao", 1),
            ("guild_click_linggan_dengpao_finished", 1), ("guild_update_kitchen", 1));
        // the bubble shows 5 to 10 s after the kitchen is built; swipes sweep the kitchen
        game.Play("wait 16" + string.Concat(new[] { 600, 720, 840, 960 }.Select(y => $"; swipe 200 {y} 750 {y}")) + "; wait 2");
        Assert.Equal(10, game.Saved("_curr_linggan_exp")); // global 2003
    }

    [Fact]
    public void TapsSpeedTheStaffUpAgainAfterALaterGuide()
    {
        using var game = new Game();
        game.SetKitchen(("_total_kitchen_exp", 10), ("_gold", "0")); // the exp bar full: the kitchen level guide shows
        string shown = game.Play("wait 5; click Canvas/GuildManager/btn_update; wait 1; click Canvas/ui_popup/RestaurantLvUp/btnClose; "
            + "wait 1; show Canvas/ui_topbar; wait 30; show Canvas/ui_topbar" + string.Concat(Enumerable.Repeat("; tap 375 600; wait 1", 30))
            + "; show Canvas/ui_topbar; show Canvas/ui_click_effect");
        var gold = Numbers(shown, "^ *txt_gold \"(\\d+)\"");
        Assert.True(gold[2] - gold[1] > gold[1] - gold[0], string.Join(",", gold));
        Assert.Contains("click_effect(Clone)", shown);
    }

    [Fact]
    public void TimeInTheBackgroundPaysTheOfflineEarnings()
    {
        using var game = new Game();
        game.SetKitchen(("upmanlv", 2), ("updesklv", 2), ("_gold", "20"), ("guild_update_kitchen", 1));
        string shown = game.Play("wait 5; pause; wait 600; resume; show Canvas/ui_topbar; click Canvas/ui_topbar/TopBar(Clone)/up/btn_set; "
            + "wait 1; click Canvas/ui_popup/Set/btnClose; wait 1; show Canvas/ui_popup; click Canvas/ui_popup/OfflinePop/btnClose; show Canvas/ui_topbar");
        Assert.Contains("ui_popup\n  popBg\n  OfflinePop\n", shown); // the settings closed over it: the backdrop goes back under it
        Assert.Contains("lbDesc \"你离开了0小时10分钟\"", shown);
        int perSec = Numbers(shown, "txt_gold_sec \"(\\d+)/")[0];
        int earned = perSec * 20 * 600 / 100; // global 1003: 20 % of the gold per second, for 600 s
        Assert.Contains("lbCnt \"+" + earned + "\"", shown);
        var gold = Numbers(shown, "^ *txt_gold \"(\\d+)\"");
        Assert.Equal(earned, gold[1] - gold[0]);
    }
}
