/*
 * Shows floating text above the main player's head for an experience gain, a kill or a size-up.
 * CreateExpTipsUI instantiates the prefab under the UI canvas and then calls Init. Init picks the
 * font size, box size, text, colour and timing, then tweens PosY from zero up to an offset. Update
 * projects the head to canvas space every frame and adds PosY, so the tip follows the player while
 * it rises. When the tween completes, it destroys the tip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 提示增加经验UI
/// </summary>
public class ExpTipsUI : MonoBehaviour
{
    public Text Exp;

    /// <summary>
    /// Vertical offset added to the projected head position; the DOTween call in Init animates it
    /// from its default of 0.
    /// </summary>
    private float PosY;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="exp">经验值</param>
    /// <param name="killStr">杀死玩家txt</param>
    /// <param name="isLevelUp">玩家是否升级了</param>
    public void Init(int exp, Color killColor, string killStr = "", bool isLevelUp = false)
    {
        // The parent must already be the canvas, because its Canvas component is used for the
        // projection; CreateExpTipsUI parents the object before calling Init.
        Vector3 TempVec3 = ConstData.WorldToUIPoint(transform.parent.GetComponent<Canvas>(), (PlayerManage.Instance.MainPlayer.transform.Find(ConstData.HeadPath)));
        transform.position = TempVec3;

        float DurationFloat = 0;
        float AbsoluteOffsetFloat = 0;
        RectTransform TempRT = Exp.GetComponent<RectTransform>();
        // Level-up wins over everything else; in this branch exp, killStr and killColor are
        // ignored.
        if (isLevelUp)
        {
            Exp.fontSize = 90;
            TempRT.sizeDelta = new Vector2(460, 200);
            Exp.text = "Size Up！";
            Exp.color = new Color(238 / 255f, 207 / 255f, 27 / 255f);
            DurationFloat = 1.0f;
            AbsoluteOffsetFloat = 0.4f;
            SoundManage.GetInstance().PlaySound(gameObject, "LeverUp");
        }
        else if (killStr != string.Empty)
        {
            Exp.fontSize = 60;
            TempRT.sizeDelta = new Vector2(645, 140);
            Exp.text = killStr + " +" + exp.ToString();
            Exp.color = killColor;
            DurationFloat = 1.0f;
            AbsoluteOffsetFloat = 0.8f;
        }
        else
        {
            Exp.fontSize = 30;
            TempRT.sizeDelta = new Vector2(150, 70);
            Exp.text = "+" + exp.ToString();
            DurationFloat = 0.5f;
            AbsoluteOffsetFloat = 0.8f;
        }

        // For example, a plain gain eases PosY from 0 to 0.8 over 0.5 s, and Delete then destroys
        // the tip.
        DOTween.To(() => { return PosY; }, x => PosY = x, AbsoluteOffsetFloat, DurationFloat).onComplete = Delete;
    }

    private void Update()
    {
        Vector3 TempVec3 = ConstData.WorldToUIPoint(transform.parent.GetComponent<Canvas>(), (PlayerManage.Instance.MainPlayer.transform.Find(ConstData.HeadPath)));
        TempVec3.y += PosY;
        transform.position = TempVec3;
    }

    /// <summary>
    /// 删除Tips
    /// </summary>
    private void Delete()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 创建Tips UI
    /// </summary>
    /// <param name="exp">增加的经验值</param>
    /// <param name="isLevelUp">是否升级了</param>
    /// <returns></returns>
    public static GameObject CreateExpTipsUI(int exp, Color killColor, string killStr = "", bool isLevelUp = false)
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_ExpTips")) as GameObject;
        TempObj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        TempObj.transform.localScale = Vector3.one;
        TempObj.GetComponent<ExpTipsUI>().Init(exp, killColor, killStr, isLevelUp);

        return TempObj;
    }
}
