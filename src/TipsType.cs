/// <summary>
/// 提示类型  TipsData.Type
/// </summary>
public class TipsType
{
    //吃掉玩家的反馈提示
    public const int Feedback = 2;
}
