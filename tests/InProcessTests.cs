// Jobs reached by public calls that nothing in play makes, or whose result the host does not show
// (a scale, a texture rectangle), run in the test's own process on the engine stand-in's frames.
// The game keeps its state in statics, so these run alone, after the tests that run side by side.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using xls;
using Xunit;

[CollectionDefinition("In process", DisableParallelization = true)]
public class InProcessCollection { }

[Collection("In process")]
public class InProcessTests
{
    public InProcessTests()
    {
        // Walks up from the test binary's folder until one holds src/Resources; the loop stops as
        // soon as the path is set, so later test instances skip the walk.
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); Host.ResourcesPath == null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) Host.ResourcesPath = Path.Combine(d.FullName, "src", "Resources");
        // The expected numbers in these tests are read from the v1 tables.
        APKManager.xlsdataver = "v1";
    }

    [Fact]
    public void DiamondsAreFetchedAddedAndSpentOnTheServer()
    {
        using var game = new Game();
        // The save folder and the server address both come from the Game instance, so this test
        // uses that instance's server rather than any shared one.
        Host.PersistentDataPath = game.Save;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", game.Url);
        APKManager.deviceID = "device-1";
        HttpManager.S.startRegOrLogin();
        Host.Run(0.2f);
        Assert.True(HttpManager.S.isLoginSucc);
        var balances = new List<int>();
        // Runs one server call, gives it time to answer, asks for the balance again and records
        // the value it returns.
        void Then(Action call)
        {
            call();
            Host.Run(0.2f);
            HttpManager.S.GetRtDimond();
            Host.Run(0.1f);
            balances.Add(GameManager.diamond);
        }
        // This is a static flag, so the finally resets it to keep it from leaking into later
        // tests.
        GameManager.isTixian = true;
        try
        {
            Then(() => { });
            Then(() => HttpManager.S.AddRtDimond(800));
            Then(() => HttpManager.S.SubRtDimond(300));
            Then(() => HttpManager.S.SubRtDimond(600));
        }
        finally { GameManager.isTixian = false; }
        // Trace: start 0; add 800 gives 800; spend 300 gives 500; spending 600 against 500 leaves
        // it at 500.
        Assert.Equal(new[] { 0, 800, 500, 500 }, balances);
    }

    [Fact]
    public void ShowLaterPopsTheCloseButtonInAfterItsDelayAndFlyBoxStepsThroughItsSheet()
    {
        var close = new GameObject("btnClose").AddComponent<Animator>();
        close.gameObject.AddComponent<ShowLater>();
        // The first frame runs the components' start-up, which hides the button at scale zero with
        // its animator off.
        Host.Frame();
        Assert.Equal(Vector3.zero, close.transform.localScale);
        Assert.False(close.enabled);
        Host.Run(0.9f);
        Assert.Equal(Vector3.zero, close.transform.localScale);
        Host.Run(0.5f); // global 11: 1000 ms, then a 0.3 s pop-in
        Assert.Equal(Vector3.one, close.transform.localScale);
        Assert.True(close.enabled);

        var sheet = new GameObject("flyRandom").AddComponent<RawImage>();
        var box = sheet.gameObject.AddComponent<FlyBox>();
        Host.Frame();
        box.startAni();
        var cells = new List<Rect> { sheet.uvRect };
        // Only changes of the rectangle are kept, so each entry is one step of the sheet; cells[0]
        // is the rectangle before the animation starts.
        for (int i = 0; i < 40; i++, Host.Frame())
            if (!sheet.uvRect.Equals(cells[^1])) cells.Add(sheet.uvRect);
        box.stopAni();
        // The sheet is 5 columns by 6 rows, walked left to right from the top row (row 5) down.
        Assert.Equal(new Rect(0, 5 * 0.1667f, 0.2f, 0.1667f), cells[1]); // row 5, column 0 of 5 x 6
        Assert.Equal(new Rect(0.8f, 5 * 0.1667f, 0.2f, 0.1667f), cells[5]);
        Assert.Equal(new Rect(0, 4 * 0.1667f, 0.2f, 0.1667f), cells[6]);
        // 30 cells later the walk has covered all 5 x 6 and wrapped to the first cell.
        Assert.Equal(cells[1], cells[31]);
    }

    [Fact]
    public void HeldAxisMovesTheCharacterAtItsSpeedASecond()
    {
        var cc = new GameObject("CCTest").AddComponent<CharacterController>();
        cc.gameObject.AddComponent<CCTest>();
        Input.HostSetAxis("Horizontal", 1);
        try { Host.Run(1f); }
        finally { Input.HostSetAxis("Horizontal", 0); }
        // The 0.5 tolerance absorbs frame-time rounding over the second.
        Assert.Equal(30f, cc.transform.position.x, 0.5f); // speed 3 x 10 a second; SimpleMove applies the frame time
        UnityEngine.Object.Destroy(cc.gameObject);
    }

    [Fact]
    public void TablesEventsAndStringsAnswerTheirPublicCalls()
    {
        Assert.Equal(200, globalData.getItem(21).value);
        // An id missing from the table gives null rather than throwing.
        Assert.Null(globalData.getItem(123456));
        var got = new List<object>();
        DelegateEvent.EventHandler listener = e => got.Add(e.data);
        Eee.on(UIEvent.show_log, listener);
        Eee.Invoke(UIEvent.show_log, "on");
        // After off, the second invoke reaches no listener, so only "on" is collected.
        Eee.off(UIEvent.show_log, listener);
        Eee.Invoke(UIEvent.show_log, "off");
        Assert.Equal(new object[] { "on" }, got);
        Assert.Equal("+10%", LangManager.getStringById(1038, 10));
    }
}
