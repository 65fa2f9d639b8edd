/// <summary>
/// Gold formulas in BigInteger. foodToGold multiplies the gold factors and doubleGold and divides
/// by 1,000,000. goldEverySec multiplies the desk, food and man rates, divides by 1,000,000, and
/// then applies the star bonus as a percentage.
/// </summary>
public class Gongshi
{
    static float oneFoodExp;

    /// <summary>
    /// 总过获得的金币（耗时x秒）
    /// 1. 【食物出餐一次的价格】×【食物出餐的时间间隔 1秒】×【一张床一秒产出的食材数】×【所有床的等级加成】×【食物的售卖价格】x【食物人加成】
    /// </summary>
    public static System.Numerics.BigInteger foodToGold(System.Numerics.BigInteger threeDeskGold, System.Numerics.BigInteger foodeatGold, System.Numerics.BigInteger upfoodGold, System.Numerics.BigInteger manGold, System.Numerics.BigInteger manGoldFWY)
    {
        // The division comes last in integer math, so the product is truncated only once.
        return GameManager.doubleGold * foodeatGold * upfoodGold * threeDeskGold * (manGold + manGoldFWY) / 1000000;
    }

    /// <summary>食材一秒获得的金币
    /// 
    /// </summary>
    public static System.Numerics.BigInteger goldEverySec()
    {
        System.Numerics.BigInteger sec = GameManager.getBigInt(GameManager.updeskData.sec, GameManager.updeskData.unitS) * GameManager.getBigInt(GameManager.upfoodData.sec, GameManager.upfoodData.unitS) * GameManager.getBigInt(GameManager.upmanData.sec, GameManager.upmanData.unitS)/ 1000000;
        Debuger.IDebug.Log("之前", sec);
        // The star bonus is a percent added to 100. For example, increase 20 turns sec into sec ×
        // 120 / 100, and without starData the factor of 100 leaves sec unchanged.
        sec *= (GameManager.starData == null ? 0 : GameManager.starData.increase) + 100;
        sec /= 100;
        Debuger.IDebug.Log("之后", sec);
        return sec;
    }


}
