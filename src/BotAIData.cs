/// <summary>
/// 本地JSON读取存储类  BotAIData.json
/// </summary>
public class BotAIData
{
    //ID
    public int id { get; set; }

    //AI类型  ConstData.AIType
    public int Type { get; set; }

    //AI等级  GradeData.AILevel
    public int Level { get; set; }
}
