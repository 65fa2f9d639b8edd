// The upgrades and rewards as a player plays them: the host program on typed commands, each test
// from a save set up for its case (tutorial done, tables v1, levels and gold as the case needs).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class UpgradeTests
{
    const string Down = "Canvas/ui_panels/MainPanel/down/", Gold = "Canvas/ui_topbar/TopBar(Clone)/up/gold",
        Popup = "Canvas/ui_popup/", Investor = "Canvas/ui_panels/MainPanel/sp_gold/btn_gold";
    static readonly string Today = DateTime.Today.ToShortDateString();

    /// <summary>A game whose save has the tutorial and its later guides done, tables v1, and these keys.</summary>
    static Game Start(params (string, object)[] keys)
    {
        var game = new Game();
        game.SetKitchen(("guild_click_linggan_dengpao", 1), ("guild_click_star", 1), ("guild_update_kitchen", 1), ("today", Today));
        game.SetSave(keys);
        return game;
    }

    /// <summary>What the host printed before the first click, after it, after the second, ...</summary>
    static string[] Steps(string shown) => Regex.Split(shown, "^click ", RegexOptions.Multiline);

    [Fact]
    public void MenuUpgradePaysTheRowCostAndANewDishOffersItsBonusByVideo()
    {
        using var game = Start(("_gold", "200"));
        var steps = Steps(game.Play($"wait 5; click {Down}btn0; wait 0.1; show {Down}btn0; show {Gold}; click {Down}btn0; wait 0.1; "
            + $"show {Popup}; click {Popup}PopUnlockFood/btn_get; wait 0.5; show {Gold}"));
        Assert.Contains("txt_lv \"Lv.2\"", steps[1]);
        Assert.Contains("txt_gold \"65\"", steps[1]); // upfood row 2
        Assert.Contains("txt_gold \"150\"", steps[1]); // 200 - row 1's 50
        Assert.Contains("txt_1 \"青椒肉丝\"", steps[2]); // row 3 unlocks dish 2
        Assert.Contains("txt_2 \"+150%\"", steps[2]); // its price 15 over dish 1's 10
        Assert.Contains("lbdes \"505\"", steps[2]); // row 3's button
        Assert.Contains("txt_gold \"590\"", steps[3]); // 150 - 65 + 505
    }

    [Fact]
    public void StaffUpgradeAddsACookThenRaisesOneWithANewLook()
    {
        using var game = Start(("_gold", "1110"), ("upmanlv", 5));
        var steps = Steps(game.Play($"wait 5; show kitchen/go_man; click {Down}btn1; wait 0.1; show kitchen/go_man; "
            + $"click {Down}btn1; wait 0.1; click {Down}btn1; wait 0.1; show kitchen/go_man"));
        int Cooks(string step) => Regex.Matches(step, @"^  chef_\d+ @", RegexOptions.Multiline).Count;
        Assert.Equal(new[] { 2, 3 }, new[] { Cooks(steps[0]), Cooks(steps[1]) }); // upman row 6 adds a cook
        Assert.Single(Regex.Matches(steps[3], "allskins .*\n *chef_2 @")); // row 8 raises one to level 3: manlv res 2
    }

    [Fact]
    public void DeskUpgradeAddsADeskThenRebuildsTheKitchenOnTheNextMap()
    {
        using var game = Start(("_gold", "505"), ("updesklv", 4));
        var steps = Steps(game.Play($"wait 5; click {Down}btn2; wait 0.1; show kitchen/go_desk; click {Down}btn2; wait 1; "
            + "show kitchen/waiwei_2; show kitchen/go_desk" + string.Concat(Enumerable.Repeat("; wait 1; show kitchen/go_desk", 5))));
        string Desks(string step) => string.Join(" ", Regex.Matches(step, @"^  (\d+_\d+) @", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        Assert.Equal("14_4 14_10 14_12 8_6 8_10 14_6", Desks(steps[1])); // updesk row 5 adds desk (6, 14)
        Assert.StartsWith("16_4 16_6 16_11 16_13 16_15 9_6 9_10 ", Desks(steps[2])); // row 6: stage 2, map 1_2
        Assert.Contains("waiwei_2 @", steps[2]);
        Assert.Contains("qie_eff(Clone)", steps[2]); // a cook cuts on a desk of the new kitchen
    }

    [Fact]
    public void FreeUpgradeByVideoKeepsTheGoldThenCoolsDownAndEndsWithTheDaysLast()
    {
        using var game = Start(("_gold", "10"), ("updesklv", 2), ("upmanlv", 2), ("btn0_" + Today, 4));
        var steps = Steps(game.Play($"wait 5; show {Down}; click {Down}btn0; wait 0.1; click {Down}btn2; wait 0.1; show {Down}; show {Gold}"));
        string Button(int step, int i) => Regex.Match(steps[step], $"^  btn{i} .*(\n   .*)*", RegexOptions.Multiline).Value;
        Assert.Contains("txt_gold \"免费升级\"", Button(0, 0));
        Assert.Contains("txt_gold \"免费升级\"", Button(0, 2));
        Assert.Contains("txt_lv \"Lv.2\"", Button(2, 0)); // the day's 5th (global 19)
        Assert.Contains("img_gray0", Button(2, 0));
        Assert.Contains("txt_lv \"Lv.3\"", Button(2, 2)); // its 1st, then grey for the cool-down
        Assert.Contains("img_gray2", Button(2, 2));
        Assert.Contains("txt_gold \"10\"", steps[2]);
        steps = Steps(game.Play($"wait 5; click {Down}btn0; wait 0.1; show {Down}; show {Gold}"));
        Assert.Contains("txt_lv \"Lv.2\"", Button(1, 0));
        Assert.Contains("img_gray0", Button(1, 0));
        Assert.Contains("txt_gold \"10\"", steps[1]);
    }

    [Fact]
    public void KitchenLevelUpPaysTwiceTheRowsGoldAndUnlocksTheNextEquipment()
    {
        using var game = Start(("_total_kitchen_exp", 10));
        var steps = Steps(game.Play("wait 5; click Canvas/ui_topbar/TopBar(Clone)/up/exp/btn_update; wait 0.1; show " + Popup
            + $"; click {Popup}RestaurantLvUp/btnfree; wait 0.1; show Canvas/ui_topbar; show kitchen/go_shebei"));
        Assert.Contains("lbDesc \"餐厅升到2级\"", steps[1]);
        Assert.Contains("lbCnt \"+180\"", steps[1]); // upkitchen row 2: 90 s of 2 gold a second
        Assert.Contains("txt_gold \"360\"", steps[2]); // x 2, global 6001
        Assert.Contains("txt_kitchen_lv \"Lv.2\"", steps[2]);
        Assert.Contains("shebei_2_1(Clone)", steps[2]); // item 4002 unlocks at kitchen level 2
    }

    /// <summary>The box first flies a second after the kitchen is built (FlyRandom.init), at 4.7 s.</summary>
    [Fact]
    public void FlyingBoxGivesTheRewardOfItsRow()
    {
        using var game = Start(("updesklv", 3), ("upmanlv", 3)); // levels 3 + 3: global 3001
        var steps = Steps(game.Play("wait 6; click Canvas/ui_topbar/TopBar(Clone)/flyRandom; wait 0.1; show " + Popup
            + $"; click {Popup}ZhuanPanResultRandom/btn_get; wait 0.1; show Canvas/ui_topbar; show Canvas/BuffManager"));
        Assert.Contains("ZhuanPanResultRandom", steps[1]);
        int id = int.Parse(Regex.Match(game.Record, "\"event_id\":10(1\\d\\d)").Groups[1].Value);
        if (id == 101) Assert.Contains("txt_gold_bomb(Clone) \"+720\"", steps[2]); // rewarditem 101: 180 s of 4 gold a second
        else Assert.Matches($"icon{id + 900} .*\n.*\n *Text \"{(id == 102 ? "01:00" : "02:00")}\"", steps[2]); // its buff for par s
    }

    [Fact]
    public void StarExpFromVideosUpgradesTheStarUpToTheDaysCap()
    {
        using var game = Start(("updesklv", 3), ("upmanlv", 3), ("_kitchen_starexp", 7), ("_kitchen_starexp_dayMax", 3));
        var steps = Steps(game.Play($"wait 5; click {Investor}; wait 0.1; show {Popup}; click {Popup}Investor/btnVideo; wait 0.1; "
            + $"show {Down}btn_star; click {Down}btn_star; wait 0.1; show {Popup}; click {Popup}StarUpPop/btnUp; wait 1; show {Popup}; show {Down}btn_star"));
        Assert.Contains("lbexpCnt \"+3\"", steps[1]); // the day's cap, not 5..10 (global 4001)
        Assert.Contains("red [30x30]", steps[2]);
        Assert.Contains("txtNextNeed \"10/10\"", steps[3]); // star row 1 needs 10
        Assert.Contains("lbTitle \"1星餐厅\"", steps[4]);
        Assert.Contains("txtAddMulti \"+10%\"", steps[4]);
        Assert.DoesNotContain("red [", steps[4]);
    }

    [Fact]
    public void InvestorPaysSecondsOfGoldThenCoolsDown()
    {
        using var game = Start(("updesklv", 3), ("upmanlv", 3));
        var steps = Steps(game.Play($"wait 5; click {Investor}; wait 0.1; show {Popup}; click {Popup}Investor/btnVideo; wait 2; "
            + $"show Canvas/ui_panels/MainPanel/sp_gold; click {Investor}; wait 0.1; show {Popup}; click {Popup}Investor/btnVideo; wait 0.1; show {Gold}"));
        Assert.Contains("lbCnt \"+1.22K\"", steps[1]); // 306 s (v1: log10(3 + 5) x 2000 - 1500) of 4 gold a second
        Assert.Contains("txt_gold_time \"00:04:58\"", steps[2]); // 300 s, global 5002
        Assert.Matches("lbDesc \"29[78]s后可再次投资\"", steps[3]); // as the timer: 2 s gone, give or take the second's truncation
        Assert.Contains("no click at", steps[3]);
        Assert.Contains("txt_gold \"1.22K\"", steps[3]);
    }
}
