/*
 * Persistent holder of every config table, each a dictionary keyed by row id. GetInstance creates
 * a "GameCache" GameObject that survives scene loads and adds this component and ADSVideo to it.
 * AddComponent runs Awake at once, which loads all tables synchronously through LoadSystemFile, so
 * the dictionaries are filled before GetInstance returns.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表缓存，常驻对象（同时挂着ADSVideo）
/// </summary>
public class GameCache : MonoBehaviour
{
    private static GameCache Instance;

    /// <summary>
    /// 配置表总数
    /// </summary>
    public int maxIdx = 13;

    public Dictionary<int, GradeData> GradeData;
    public Dictionary<int, MapData> MapData;
    public Dictionary<int, ModelData> ModelData;
    public Dictionary<int, RoleData> RoleData;
    public Dictionary<int, SkinData> SkinData;
    public Dictionary<int, TipsData> TipsData;
    public Dictionary<int, RankData> RankData;
    public Dictionary<int, SpecialAwardsData> SpecialAwardsData;
    public Dictionary<int, StartPositionData> StartPositionData;
    public Dictionary<int, ExpData> ExpData;
    public Dictionary<int, NameData> NameData;
    public Dictionary<int, BotAIData> BotAIData;
    public Dictionary<int, FoodPathData> FoodPathData;

    public static GameCache GetInstance()
    {
        if (Instance == null)
        {
            GameObject go = new GameObject("GameCache");
            DontDestroyOnLoad(go);
            Instance = go.AddComponent<GameCache>();
            // ADSVideo lives on this same persistent object, so ADSVideo.Instance exists after the
            // first GetInstance.
            go.AddComponent<ADSVideo>();
        }
        return Instance;
    }

    private void Awake()
    {
        Instance = this;
        LoadSystemFile load = LoadSystemFile.GetInstance();
        // Reset so the table count restarts for this load and ends at 13.
        load.Index = 0;
        GradeData = load.Load<GradeData>("GradeData", d => d.id);
        MapData = load.Load<MapData>("MapData", d => d.id);
        ModelData = load.Load<ModelData>("ModelData", d => d.id);
        RoleData = load.Load<RoleData>("RoleData", d => d.id);
        SkinData = load.Load<SkinData>("SkinData", d => d.id);
        TipsData = load.Load<TipsData>("TipsData", d => d.id);
        RankData = load.Load<RankData>("RankData", d => d.id);
        SpecialAwardsData = load.Load<SpecialAwardsData>("SpecialAwardsData", d => d.id);
        StartPositionData = load.Load<StartPositionData>("StartPositionData", d => d.id);
        ExpData = load.Load<ExpData>("ExpData", d => d.id);
        NameData = load.Load<NameData>("NameData", d => d.id);
        BotAIData = load.Load<BotAIData>("BotAIData", d => d.id);
        FoodPathData = load.Load<FoodPathData>("FoodPathData", d => d.id);
    }
}
