/// <summary>
/// 本地JSON读取存储类  ExpData.json
/// </summary>
public class ExpData
{
    //ID  ModelInfo.ExpId
    public int id { get; set; }

    //可以吃掉该物体的等级
    public int Level { get; set; }

    //吃掉后获得的经验
    public int Exp { get; set; }
}
