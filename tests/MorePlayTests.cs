// More jobs as a player plays them, through the host program, each from a save set up for its case;
// popups that nothing in play opens are spawned from their views, as the game would show them.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>
/// The tests share no instance state; each builds its own Game in a using block and reads what the
/// host printed, game.Log or game.Record through All, which comes from Game by the using static
/// directive and returns a capture group's values in the order they appear.
/// </summary>
public class MorePlayTests
{
    /// <summary>
    /// Played is the save key pair ("guildonce", 1) that most tests here pass to SetSave; as a
    /// readonly value tuple, the one field serves every test.
    /// </summary>
    static readonly (string, object) Played = ("guildonce", 1);
    /// <summary>
    /// JustOnline is a property rather than a field, so each read takes the Unix seconds at the
    /// moment SetSave is called, not once when the class loads.
    /// </summary>
    static (string, object) JustOnline => ("_latesttOnlineTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());

    [Fact]
    public void TutorialPaysTheStartingGoldHoldsTheStaffAndReportsEachStep()
    {
        using var game = new Game();
        const string Staff = "show kitchen/go_man; ";
        // The Staff show is printed three times: before and after a one-second wait, then after
        // the tap, so the split below can compare the three listings.
        string shown = game.Play("wait 5; tap 375 600; wait 2; show Canvas/ui_topbar; click Canvas/GuildManager/btn1; wait 3; "
            + "click Canvas/GuildManager/btn2; wait 2; " + Staff + "wait 1; " + Staff + "tap 375 600; wait 2; " + Staff);
        // Element 0 is the first txt_gold match, from the top bar shown after the first tap and
        // its two-second wait.
        Assert.Equal("200", All(shown, "^ *txt_gold \"(\\d+)\"")[0]); // global 21
        // Element 0 of the split is the text before the first staff listing, so Skip(1) keeps just
        // the three listings, each running to the next one or to the end of the output.
        var staff = shown.Split("go_man @").Skip(1).ToArray();
        // The listings before and after the one-second wait must be equal, while the tap must
        // change the staff.
        Assert.Equal(staff[0], staff[1]);
        Assert.NotEqual(staff[1], staff[2]);
        // The pattern takes only four-digit ids starting with 1 at the start of a record line, and
        // the ten expected ids must appear in exactly this order.
        Assert.Equal(new[] { "1031", "1041", "1051", "1061", "1071", "1081", "1091", "1101", "1111", "1121" },
            All(game.Record, "^/api/TaskEvent \\{\"event_id\":(1\\d\\d\\d),"));
        // The test sets no device id, so it reads the one the record shows and expects the
        // tracking log to register that same id.
        string device = Regex.Match(game.Record, "\"DeviceId\":\"(\\w+)\"").Groups[1].Value;
        // The optional carriage return is left out of the capture, so the lines compare equal
        // whichever line ending the log uses.
        Assert.Equal(new[] { "init YOUR_TRACKING_APP_KEY _default_", "register " + device, "setEvent event_1", "setEvent event_2",
            "setEvent event_3", "setEvent event_4" }, All(game.Log, "^\\[Tracking\\] (.*?)\\r?$"));
    }

    [Fact]
    public void SoundAndVibrationSwitchedOffStayOffAfterARestart()
    {
        using var game = new Game();
        game.SetSave(Played);
        // Both runs open the settings popup by the same steps, so the second run reads the buttons
        // the first one switched.
        const string Settings = "wait 5; click Canvas/ui_topbar/TopBar(Clone)/up/btn_set; wait 0.5; ";
        game.Play(Settings + "click Canvas/ui_popup/Set/btnSnd; click Canvas/ui_popup/Set/btnVibrate; click Canvas/ui_popup/Set/btnClose");
        // The first run's log must show the background music starting and then stopping after
        // btnSnd is clicked.
        Assert.Equal(new[] { "plays", "stops" }, All(game.Log, "^\\[Audio\\] BGM\\(Clone\\) (\\w+)"));
        // This second Play is the restart, on the save the first run left.
        string shown = game.Play(Settings + "show Canvas/ui_popup/Set");
        // For each of the two button lines the capture is the first word of the line under it, and
        // both must read off.
        Assert.Equal(new[] { "off", "off" }, All(shown, "^  btn(?:Snd|Vibrate) .*\\n *(\\w+) "));
        // The first run's log has [Audio] lines, so this holds only because game.Log covers the
        // latest Play alone.
        Assert.DoesNotContain("[Audio]", game.Log);
    }

    [Fact]
    public void UpgradeAfterTheStayTimePlaysTheFullScreenAdAndRestartsItsCount()
    {
        using var game = new Game();
        // The stay count starts at 100, below its limit of 180, so the first upgrade must not
        // trigger the ad.
        game.SetSave(Played, JustOnline, ("updesklv", 4), ("upmanlv", 4), ("_gold", "100000"), ("so_forceTime", 100), ("so_forceTimeTan", 180));
        const string Upgrade = "wait 5; click Canvas/ui_panels/MainPanel/down/btn0; wait 0.5";
        game.Play(Upgrade);
        Assert.DoesNotContain("[Ads]", game.Log);
        // The saved count must have grown past 100 during the first run, so the count runs on
        // during play.
        Assert.True(game.Saved("so_forceTime") > 100);
        // Between runs the count is raised to 180, equal to so_forceTimeTan, so the next upgrade
        // finds it reached.
        game.SetSave(("so_forceTime", 180));
        game.Play(Upgrade);
        Assert.Single(All(game.Log, "^(\\[Ads\\] full-screen video plays)"));
        // The range allows for up to a second counted again after the reset.
        Assert.InRange(game.Saved("so_forceTime"), 0, 1);
        Assert.Equal(180, game.Saved("so_forceTimeTan")); // global 7002 x 7004 / 100
    }

    [Fact]
    public void KnownDeviceSignsInAsTheAccountItsWeChatUserIsLinkedToElseRegistersAnew()
    {
        using var game = new Game();
        // FreshSave deletes the save file and sets only the device id, so every run starts as a
        // new install on the same device.
        void FreshSave()
        {
            File.Delete(Path.Combine(game.Save, "SaveFile.es3"));
            game.SetSave(("so_deviceId", "device-1"));
        }
        FreshSave();
        game.Play("wait 3");
        FreshSave();
        game.Play("wait 5; spawn ui/popup/RedBag; click RedBag/btn_cash; wait 0.5"); // cash links the WeChat user
        FreshSave();
        game.Play("wait 3");
        // The record keeps every run's requests in order, so across the three runs four register
        // lines are expected, the third with flag 1.
        Assert.Equal(new[] { "0", "0", "1", "0" }, All(game.Record, "^/register .*\"Flag\":(\\d)"));
        Assert.Equal(2, All(game.Record, "^(/getAccountByOpenid) ").Length);
        // Three logins, one per run: the third run signs in as the second run's account, 10002,
        // rather than a new one.
        Assert.Equal(new[] { "10001", "10002", "10002" }, All(game.Record, "^/api/RtGameLogin .*\"UserId\":(\\d+)"));
    }

    [Fact]
    public void ResetStartsTheKitchenAgainAndHistoryListsEachRun()
    {
        using var game = new Game();
        game.SetSave(Played, JustOnline, ("updesklv", 6), ("upmanlv", 3), ("upfoodlv", 2), ("_gold", "5000"), ("_curr_star", 2));
        // btn_reset is clicked a second time after the panels and desks are shown, so the history
        // should list two runs.
        string shown = game.Play("wait 5; spawn ui/popup/PopReset; click PopReset/btn_reset; wait 1; show Canvas/ui_panels; show Canvas/ui_topbar; "
            + "show kitchen/go_desk; click PopReset/btn_reset; wait 0.5; spawn ui/popup/PopHistory; show PopHistory");
        Assert.Equal(new[] { "Lv.1", "Lv.1", "Lv.1" }, All(shown, "txt_lv \"(.*)\""));
        // The capture is the first txt_gold line following small_big_gold, and it must read 0
        // after the reset.
        Assert.Equal("0", All(shown, "small_big_gold .*\\n *txt_gold \"(\\d+)\"")[0]);
        Assert.Equal(new[] { "14_4", "14_10", "8_6" }, All(shown, "^  (\\d+_\\d+) @")); // stage 1 again, from stage 2
        Assert.Equal(new[] { "1 Stars", "2 Stars" }, All(shown, "txt_stars \"(.*)\""));
        // The history lists the newest run first.
        Assert.Equal(new[] { "第2局", "第1局" }, All(shown, "txt_index \"(.*)\""));
    }

    [Fact]
    public void ANewDayGivesTheStarExpCapBack()
    {
        using var game = new Game();
        // Yesterday's short date makes the save's day stale, and a day cap of 0 stands for a cap
        // used up.
        game.SetSave(Played, JustOnline, ("updesklv", 3), ("upmanlv", 3), ("_kitchen_starexp_dayMax", 0),
            ("today", DateTime.Today.AddDays(-1).ToShortDateString()));
        string shown = game.Play("wait 5; click Canvas/ui_panels/MainPanel/sp_gold/btn_gold; wait 0.5; show Canvas/ui_popup/Investor/btnVideo");
        Assert.Equal(100, game.Saved("_kitchen_starexp_dayMax")); // global 4002
        // Single requires exactly one reward line in the investor popup.
        Assert.InRange(int.Parse(All(shown, "lbexpCnt \"\\+(\\d+)\"").Single()), 5, 10); // global 4001, up to the cap
    }

    [Fact]
    public void SystemTipShowsItsTextForASecond()
    {
        using var game = new Game();
        game.SetSave(Played, ("str_WxAuthStr", 1));
        // The popups are shown 0.9 s and 1.1 s after the cash click, either side of the one-second
        // tip.
        string shown = game.Play("wait 5; spawn ui/popup/RedBag; click RedBag/btn_cash; wait 0.9; show Canvas/ui_popup; wait 0.2; show Canvas/ui_popup");
        // Element 0 is the text before the first popup listing, so elements 1 and 2 are the two
        // shows.
        var popups = shown.Split("ui_popup\n");
        Assert.Contains("preSystemTips(Clone)\n    tips \"提现暂未开放\"", popups[1]); // the server's refusal
        Assert.DoesNotContain("preSystemTips", popups[2]);
    }

    [Fact]
    public void StarBonusRollsUpToTheNewLevelsBonus()
    {
        using var game = new Game();
        game.SetSave(Played, JustOnline, ("updesklv", 2), ("upmanlv", 2), ("_kitchen_starexp", 10));
        // Seven samples of the bonus text are taken 0.1 s apart after btnUp.
        string shown = game.Play("wait 5; click Canvas/ui_panels/MainPanel/down/btn_star; wait 0.5; click Canvas/ui_popup/StarUpPop/btnUp"
            + string.Concat(Enumerable.Repeat("; wait 0.1; show Canvas/ui_popup/StarUpPop/txtAddMulti", 7)));
        var bonus = All(shown, "txtAddMulti \"\\+(\\d+)%\"").Select(int.Parse).ToList();
        // More than two distinct values means the text passes through values between the old bonus
        // and the new one.
        Assert.True(bonus.Distinct().Count() > 2, string.Join(",", bonus));
        // The samples must never go down: sorting them must leave the list unchanged.
        Assert.Equal(bonus.OrderBy(b => b), bonus);
        Assert.Equal(10, bonus.Last()); // star 1's increase
    }
}
