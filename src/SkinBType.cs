/// <summary>
/// 皮肤类型  SkinData.Type
/// </summary>
public class SkinBType
{
    public const int BodySkin = 1;
    public const int TailEffect = 2;
    public const int MouthEffect = 3;
}
