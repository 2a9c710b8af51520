/// <summary>
/// 调试开关，在StartUI输入调试名称时打开
/// </summary>
public class MyDebug
{
    public static bool isShow;
}
