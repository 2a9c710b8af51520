/// <summary>
/// 本地JSON读取存储类  FoodPathData.json
/// </summary>
public class FoodPathData
{
    //ID
    public int id { get; set; }

    //Scene下的模板路径
    public string Resource { get; set; }

    //最大数量
    public int MaxMount { get; set; }

    //生成间隔（秒）
    public float Time { get; set; }
}
