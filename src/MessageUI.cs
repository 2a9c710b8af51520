/*
 * Message box. CreateMessageUI instantiates the prefab under the UI canvas, stretches it, moves it
 * forward in z and fills in the title and content. Pressing the confirm button runs the optional
 * myOnClickOk callback and then destroys the box.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HS.Base;

/// <summary>
/// 提示信息UI
/// </summary>
public class MessageUI : MonoBehaviour
{
    public delegate void OnClickOk();//声明委托
    public static MessageUI Instance;

    public Button ConfirmBtn;

    public Text Title;
    public Text Content;

    /// <summary>
    /// The caller sets this after creation; if it is left null, confirm just closes the box.
    /// </summary>
    public MessageUI.OnClickOk myOnClickOk;

    private void Awake()
    {
        Instance = this;
        ConfirmBtn.onClick.AddListener(OnClickConfirmBtn);
    }

    public void Init(string title, string content)
    {
        Title.text = title;
        Content.text = content;
    }

    public void OnClickConfirmBtn()
    {
        if (myOnClickOk != null)
        {
            // The callback runs before Destroy, so it can still read this box.
            myOnClickOk();
        }
        Destroy(gameObject);
    }

    public static GameObject CreateMessageUI(string title, string content)
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_Message")) as GameObject;
        TempObj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        TempObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        TempObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        TempObj.transform.localScale = Vector3.one;
        TempObj.transform.localPosition = new Vector3(0, 0, -378f);
        TempObj.GetComponent<MessageUI>().Init(title, content);
        

        return TempObj;
    }
}
