/*
 * Exit confirmation dialog. CreateExitUI loads the UI_Exit prefab under the UI canvas, stretches
 * it over its parent and keeps it across scene loads. Awake records the instance and wires both
 * buttons. Yes saves the account cache and quits the application; No destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HS.Base;

/// <summary>
/// 退出UI
/// </summary>
public class ExitUI : MonoBehaviour
{
    public static ExitUI Instance;

    public Button YesBtn;
    public Button NoBtn;

    private void Awake()
    {
        Instance = this;
        YesBtn.onClick.AddListener(OnClickYes);
        NoBtn.onClick.AddListener(OnClickNo);
    }

    /// <summary>
    /// 点击是
    /// </summary>
    private void OnClickYes()
    {
        // The account cache is saved before Application.Quit so current progress is written first.
        GameAccountCahche.GetInstance().Save();
        Application.Quit();
    }

    /// <summary>
    /// 点击否
    /// </summary>
    private void OnClickNo()
    {
        Destroy(gameObject);
        // Instance is set to null so it no longer refers to the dialog being destroyed.
        Instance = null;
    }

    /// <summary>
    /// 创建退出UI
    /// </summary>
    /// <returns>创建退出UI</returns>
    public static GameObject CreateExitUI()
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_Exit")) as GameObject;
        TempObj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        TempObj.transform.localPosition = new Vector3(0, 0, -244.27f);
        // Zero offsets on both corners make the rect match its anchors exactly.
        TempObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        TempObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        TempObj.transform.localScale = Vector3.one;
        DontDestroyOnLoad(TempObj);

        return TempObj;
    }
}
