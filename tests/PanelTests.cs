// The main panel's bars, the popups and the debug build as a player sees them, through the host; popups
// that nothing in play opens are spawned from their views, as the game would show them.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>
/// Every test here builds its own Game; the debug test also builds a second one on a copied
/// resource folder.
/// </summary>
public class PanelTests
{
    [Fact]
    public void ExpressAdUnderAPopupIsShownCountedClickedAndHidden()
    {
        using var game = new Game();
        game.SetKitchen(("guild_update_kitchen", 1));
        // The ad is tapped three times: before the settings popup, while it is open, and after it
        // closes.
        string shown = game.Play("wait 5; tapad; click Canvas/ui_topbar/TopBar(Clone)/up/btn_set; wait 1; tapad; wait 1; "
            + "click Canvas/ui_popup/Set/btnClose; wait 1; tapad; wait 1");
        // Only the middle tap, made while the popup is open, must reach an ad.
        Assert.Equal(new[] { "no ad showing", "tapped the ad", "no ad showing" }, All(shown, "^((?:no|tapped).*?ad.*?)\\r?$"));
        // Only the two task events in the 41xx range are taken, and they must appear in this
        // order.
        Assert.Equal(new[] { "4121", "4122" }, All(game.Record, "^/api/TaskEvent \\{\"event_id\":(41\\d\\d),"));
    }

    [Fact]
    public void MenuBarStartsEmptyAndGrowsThroughTheFirstBlock()
    {
        using var game = new Game();
        game.SetKitchen(("_gold", "1000"), ("guild_update_kitchen", 1));
        // The menu button is shown before and after one upgrade, giving the two bar widths.
        string shown = game.Play("wait 5; show Canvas/ui_panels/MainPanel/down/btn0; click Canvas/ui_panels/MainPanel/down/btn0; wait 1; "
            + "show Canvas/ui_panels/MainPanel/down/btn0");
        // dish 2 opens at menu level 3: levels 1 and 2 fill 0 and 1/2 of the 210 wide bar
        Assert.Equal(new[] { "0", "105" }, All(shown, "img_bar \\[(\\d+)x8\\]"));
    }

    [Fact]
    public void FoodBookNamesEveryDishAndCountsThePerfectOnes()
    {
        using var game = new Game();
        game.SetKitchen(("_perfectfood_heart2", 3));
        string shown = game.Play("wait 5; spawn ui/popup/PopFoodBook; show PopFoodBook; click PopFoodBook/btn_perfect; show PopFoodBook");
        // Each name is cut before its color tag, which carries the price.
        var names = All(shown, "txt_name \"(.*?)<color");
        Assert.Equal(new[] { "番茄炒蛋", "青椒肉丝", "宫保鸡丁" }, names.Take(3));
        // The second occurrence of the first dish sits at half the list's length, so the book
        // listing after btn_perfect repeats the same dishes in the same order.
        Assert.Equal(names.Length / 2, Array.IndexOf(names, "番茄炒蛋", 1));
        Assert.Equal("10", Regex.Match(shown, "番茄炒蛋<color=#D96838> \\((\\d+)\\)").Groups[1].Value); // foodeat 1: price 10
        // The saved count of 3 under the _perfectfood_heart2 key must show as the second dish's
        // star count.
        Assert.Equal(new[] { "0", "3", "0" }, All(shown, "txt_star \"(\\d+)\"").Take(3));
    }

    [Fact]
    public void RedBagSignsInWithWeChatShowsTheNameAndThePayOutIsRefused()
    {
        using var game = new Game();
        game.SetKitchen(("guild_update_kitchen", 1));
        string shown = game.Play("wait 5; spawn ui/popup/RedBag; show RedBag/btn_shouquan; click RedBag/btn_shouquan; wait 1; "
            + "show RedBag/btn_shouquan; show Canvas/ui_popup");
        // The WeChat name must read 未登录 before the sign-in and wx-player after it.
        Assert.Equal(new[] { "未登录", "wx-player" }, All(shown, "txt_wx_name \"(.*)\""));
        Assert.Contains("\"提现暂未开放\"", shown);
        // The first word of each record line is the request path.
        var paths = game.Record.Split('\n').Select(l => l.Split(' ')[0]).ToList();
        // The sign-in request must come before the pay request.
        Assert.True(paths.IndexOf("/wxAuth") >= 0 && paths.IndexOf("/wxAuth") < paths.IndexOf("/wxPay"), game.Record);
        // A new Play on the same save must still show the name.
        Assert.Contains("txt_wx_name \"wx-player\"", game.Play("wait 5; spawn ui/popup/RedBag; show RedBag/btn_shouquan"));
    }

    [Fact]
    public void DebugSwitchOnTheLoadingViewGivesTheVersionButtonsAndTheTestTool()
    {
        using var game = new Game();
        // The release game uses the default resources, where the loading view shows no version
        // buttons and there is no TestTool.
        string release = game.Play("wait 1; show Canvas/btns; wait 4; show TestTool");
        Assert.DoesNotContain("prebtn", release);
        Assert.Contains("nothing at TestTool", release);

        using var debug = new Game { Resources = Directory.CreateTempSubdirectory("kitchen").FullName };
        // The path climbs four levels from the test binary's folder to reach src/Resources.
        string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/Resources"));
        foreach (var file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            // Each file keeps its relative path under the temporary folder, which starts empty for
            // File.Copy.
            string to = Path.Combine(debug.Resources, Path.GetRelativePath(src, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string loading = Path.Combine(debug.Resources, "scenes/loading/Canvas.prefab");
        // Only the copy of the loading prefab has its debug flag turned on.
        File.WriteAllText(loading, File.ReadAllText(loading).Replace("isdebug=false", "isdebug=true"));
        debug.SetSave(("guildstep", 4), ("upfoodlv", 2));
        // The button named 1 selects table version v2, as the txt_xls_ver assert checks.
        string shown = debug.Play("wait 1; show Canvas/btns; click Canvas/btns/1; wait 5; show TestTool; show Canvas/ui_topbar; "
            + "show Canvas/ui_panels/MainPanel/down/btn0");
        Assert.Equal(new[] { "v1", "v2", "v3" }, All(shown, "^    Text \"(v\\d)\""));
        Assert.Contains("TestTool\n", shown);
        Assert.Contains("txt_xls_ver \"v2\"", shown);
        Assert.Equal("70", All(shown, "^  txt_gold \"(\\d+)\"").Last()); // upfood 2 of tables v2 (v1: 65)
        // The temporary copy is removed once the asserts pass.
        Directory.Delete(debug.Resources, true);
    }
}
