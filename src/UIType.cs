/// <summary>
/// 代码里打开的弹窗类型 (与 Resources/panels.json 的 type 一致)
/// </summary>
public class UIType
{
    public const string OfflinePop = "OfflinePop";
    public const string PopUnlockFood = "PopUnlockFood";
}
