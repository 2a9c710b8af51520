/// <summary>
/// 探索AI：在出生点范围内随机巡逻（BaseAI的默认行为）
/// </summary>
public class ExploreAI : BaseAI
{
}
