/*
 * Chases the nearest active player of strictly lower level, whether the main player or another
 * bot; with none, BaseAI patrols.
 */
using UnityEngine;

/// <summary>
/// 杀手AI：追最近的比自己小的玩家
/// </summary>
public class MurderAI : BaseAI
{
    protected override Vector3? GetTarget()
    {
        BasePlayer target = null;
        float minDis = float.MaxValue;
        PlayerManage pm = PlayerManage.GetInstance();
        // Starting at -1 puts the main player into the same loop as the bots, checked first.
        for (int i = -1; i < pm.OtherPlayerList.Count; i++)
        {
            BasePlayer player = i < 0 ? pm.MainPlayer : pm.OtherPlayerList[i];
            if (player && player != Self && player.gameObject.activeSelf && player._CurLevel < Self._CurLevel)
            {
                float dis = Vector3.Distance(player.transform.position, transform.position);
                // Strict less-than keeps the earlier candidate on equal distance, so the main
                // player wins a tie.
                if (dis < minDis)
                {
                    minDis = dis;
                    target = player;
                }
            }
        }
        if (target)
        {
            return target.transform.position;
        }
        return null;
    }
}
