/// <summary>
/// 本地JSON读取存储类  NameData.json
/// </summary>
public class NameData
{
    //ID
    public int id { get; set; }

    //名
    public string FirstName { get; set; }

    //姓
    public string LastName { get; set; }
}
