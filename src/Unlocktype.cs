/// <summary>
/// 解锁类型  SkinData.UnlockType
/// </summary>
public class Unlocktype
{
    //默认拥有
    public const int Default = 5;
}
