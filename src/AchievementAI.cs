/*
 * Sends an AI toward the nearest edible object in a box around it, using BaseAI.CanEat for the
 * level check; returning null makes BaseAI fall back to random patrol.
 */
using UnityEngine;

/// <summary>
/// 成就AI：去最近的能吃的食物（视野为出生点的AIRadius）
/// </summary>
public class AchievementAI : BaseAI
{
    protected override Vector3? GetTarget()
    {
        float radius = CreateGame.Instance.CurStartPosData.AIRadius;
        Vector3? target = null;
        float minDis = float.MaxValue;
        // OverlapBox takes half-extents, so the box spans 2×radius on each axis: AIRadius 10 gives
        // a 20-unit cube, and its corners reach farther than radius.
        foreach (Collider item in Physics.OverlapBox(transform.position, new Vector3(radius, radius, radius), transform.rotation))
        {
            if (CanEat(item.GetComponent<ModelInfo>()))
            {
                float dis = Vector3.Distance(item.transform.position, transform.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    target = item.transform.position;
                }
            }
        }
        return target;
    }
}
