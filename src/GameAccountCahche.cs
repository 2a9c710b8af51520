/*
 * Lazy singleton holding the player's save. On first access it reads GameCacheInfo.json from
 * persistentDataPath or, when there is no file or it parses to null, builds a new save with a
 * random name and the default skins. It then applies any saved resolution. Save writes the whole
 * object back, and nothing here saves automatically.
 */
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 玩家存档：读取、新建、保存 GameCacheInfo
/// </summary>
public class GameAccountCahche
{
    private static GameAccountCahche Instance;

    public GameCacheInfo GameCacheInfo;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "GameCacheInfo.json"); }
    }

    public static GameAccountCahche GetInstance()
    {
        if (Instance == null)
        {
            Instance = new GameAccountCahche();
            // Load runs only once, on the first GetInstance.
            Instance.Load();
        }
        return Instance;
    }

    /// <summary>
    /// 读取存档，没有则新建；应用保存的分辨率
    /// </summary>
    private void Load()
    {
        if (File.Exists(FilePath))
        {
            GameCacheInfo = JsonMapper.ToObject<GameCacheInfo>(File.ReadAllText(FilePath));
        }
        if (GameCacheInfo == null)
        {
            GameCacheInfo = new GameCacheInfo();
            // The int Random.Range excludes 10000, so names get a four-digit number from 1000 to
            // 9999.
            GameCacheInfo.Name = "Player" + UnityEngine.Random.Range(1000, 10000);
            GameCacheInfo.CurModelID = ConstData.RoleStartID;
            //默认皮肤、尾巴、嘴巴
            foreach (SkinData data in GameCache.GetInstance().SkinData.Values)
            {
                if (data.UnlockType != Unlocktype.Default)
                {
                    continue;
                }
                if (data.Type == SkinBType.BodySkin)
                {
                    GameCacheInfo.CurSkin = data.id;
                }
                else if (data.Type == SkinBType.TailEffect)
                {
                    GameCacheInfo.CurTailEffect = data.id;
                }
                else if (data.Type == SkinBType.MouthEffect)
                {
                    GameCacheInfo.CurMouthEffect = data.id;
                }
            }
        }
        // A new save has width and height 0, so the current resolution is kept; a saved one is
        // applied fullscreen.
        if (GameCacheInfo.width > 0 && GameCacheInfo.height > 0)
        {
            Screen.SetResolution(GameCacheInfo.width, GameCacheInfo.height, true);
        }
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public void Save()
    {
        File.WriteAllText(FilePath, JsonMapper.ToJson(GameCacheInfo));
    }
}
