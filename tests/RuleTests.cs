// Rules the jobs rest on, called directly: number forms, gold per second and per dish, the queues.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using UnityEngine;
using xls;
using Xunit;

/// <summary>
/// These tests set static GameManager and KPaiDui state directly, so each one sets every field it
/// relies on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// The static constructor walks up from the test binary's folder to the first ancestor holding
    /// src/Resources; if none exists, Host.ResourcesPath is left as it was.
    /// </summary>
    static RuleTests()
    {
        for (var d = new DirectoryInfo(System.AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
            {
                Host.ResourcesPath = Path.Combine(d.FullName, "src", "Resources");
                break;
            }
        // The tables are pinned to v1, the version the expected numbers below are taken from.
        APKManager.xlsdataver = "v1";
    }

    [Fact]
    public void NumberForms()
    {
        // 1.5 with 3 zeros gives 1500; with 2 zeros, 1.2345 gives 123, so the digits beyond are
        // cut, not rounded.
        Assert.Equal("1500", StringUtil.getStringByZeroNum(1.5f, 3));
        Assert.Equal("10500", StringUtil.getStringByZeroNum(10.5f, 3));
        Assert.Equal("123", StringUtil.getStringByZeroNum(1.2345f, 2));
        Assert.Equal("7", StringUtil.getStringByZeroNum(7f, 0));
        Assert.Equal("999", StringUtil.getValidString(999));
        Assert.Equal("1K", StringUtil.getValidString(1000));
        // 12399 gives 12.3K, not 12.4K: three significant digits, truncated.
        Assert.Equal("12.3K", StringUtil.getValidString(12399));
        Assert.Equal("1.23M", StringUtil.getValidString(1234567));
        Assert.Equal("1aa", StringUtil.getValidString(BigInteger.Pow(10, 15)));
        Assert.Equal("1.23", StringUtil.g3(1.2399f));
        Assert.Equal("12.3", StringUtil.g3(12.39f));
        Assert.Equal("123", StringUtil.g3(123.9f));
        // The call on 0 uses getUnitString as an extension method on int.
        Assert.Equal("", 0.getUnitString());
        Assert.Equal("K", StringUtil.getUnitString(3));
        Assert.Equal("T", StringUtil.getUnitString(12));
        Assert.Equal("ab", StringUtil.getUnitString(18));
    }

    [Fact]
    public void GoldEverySecMultipliesTheThreeRowsThenTheStarBonus()
    {
        GameManager.updeskData = updeskData.getItem(1);
        GameManager.upfoodData = upfoodData.getItem(1);
        GameManager.upmanData = upmanData.getItem(1);
        // A null starData stands for no star bonus.
        GameManager.starData = null;
        Assert.Equal(2, Gongshi.goldEverySec()); // 100 x 100 x 200 / 10^6
        GameManager.updeskData = updeskData.getItem(16);
        GameManager.upfoodData = upfoodData.getItem(16);
        GameManager.upmanData = upmanData.getItem(16);
        // 7118 is the whole product divided once, not each factor divided on its own.
        Assert.Equal(7118, Gongshi.goldEverySec()); // 2842 x 813 x 3081 / 10^6, truncated once
        GameManager.starData = starData.getItem(1);
        Assert.Equal(7829, Gongshi.goldEverySec()); // + 10 %
    }

    /// <summary>What one dish pays after the tutorial: food 1, cutting, cooking and serving desks of
    /// level 1, a cook and a waiter of level 1, as the tables give them.</summary>
    public static BigInteger TutorialDishGold()
    {
        // desks sums the three level-1 desk prices, each built from its price and unit.
        BigInteger desks = 0;
        foreach (var id in new[] { 1001, 2001, 3001 })
            desks += GameManager.getBigInt(desklvData.getItem(id).price, desklvData.getItem(id).unitP);
        var food = foodeatData.getItem(1);
        var menu = upfoodData.getItem(1);
        return Gongshi.foodToGold(desks, GameManager.getBigInt(food.price, food.unitP),
            GameManager.getBigInt(menu.price, menu.unitP),
            GameManager.getBigInt(manlvData.getItem(1001).price, 0), GameManager.getBigInt(manlvData.getItem(2001).price, 0));
    }

    [Fact]
    public void FoodToGoldTruncatesOnceAndFollowsDoubleGold()
    {
        Assert.Equal(20, TutorialDishGold()); // 10 x 200 x 50 x 200 / 10^6 = 20
        // finally puts doubleGold back to 1, since it is static and other tests read it.
        GameManager.doubleGold = 2;
        try { Assert.Equal(40, TutorialDishGold()); }
        finally { GameManager.doubleGold = 1; }
    }

    [Fact]
    public void QueueGivesEachNewcomerTheNextCellAndTheLastWhenFull()
    {
        GameManager.kitchenData = kitchenData.getItem(1);
        KPaiDui.init();
        var cells = GameManager.kitchenData.paiduiqie;
        var men = new List<Man>();
        // There is one more man than there are cells, to test the full queue.
        for (int i = 0; i < cells.Count + 1; i++) men.Add(new GameObject().AddComponent<Man>());
        Assert.False(KPaiDui.haveDuiYou(1));
        Assert.Same(cells[0], KPaiDui.startPaiDui(1, men[0]));
        // A man already queued gets null when he asks again.
        Assert.Null(KPaiDui.startPaiDui(1, men[0]));
        for (int i = 1; i < men.Count; i++)
            Assert.Same(cells[System.Math.Min(i, cells.Count - 1)], KPaiDui.startPaiDui(1, men[i]));
        Assert.True(KPaiDui.haveDuiYou(1));
        // Queue 4 has no one in it.
        Assert.False(KPaiDui.haveDuiYou(4));
    }
}
