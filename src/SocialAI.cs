/*
 * Keeps the bot 3 units from the main player, on the horizontal line from the player toward the
 * bot; with no active main player it falls back to patrol.
 */
using UnityEngine;

/// <summary>
/// 社交AI：跟在主角附近
/// </summary>
public class SocialAI : BaseAI
{
    protected override Vector3? GetTarget()
    {
        BasePlayer main = PlayerManage.GetInstance().MainPlayer;
        if (!main || !main.gameObject.activeSelf)
        {
            return null;
        }
        Vector3 dir = transform.position - main.transform.position;
        dir.y = 0;
        // If the bot stands exactly on the player, the zero vector normalizes to zero and the
        // target is the player's position.
        return main.transform.position + dir.normalized * 3f;
    }
}
