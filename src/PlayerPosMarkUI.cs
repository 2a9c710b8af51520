/*
 * Keeps an edge-of-screen marker for a target. When the target is off the canvas, the marker is
 * shown, held inside the canvas borders and rotated to point at the target. When the target is on
 * the canvas, the marker is hidden. The SetTarget, SetName and SetColor setters only store values,
 * and Start copies name and colour into the child widgets. So the setters must be called before
 * Start runs, since later calls do not update the text or colours. Update needs SetTarget to have
 * been given a target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPosMarkUI : MonoBehaviour
{
    private GameObject Target;
    private RectTransform EnemyMarkRect;
    private RectTransform CanvasRect;
    private Vector2 TempPos;
    private Text Text;
    private string NameText;
    private Color color;
    /// <summary>
    /// Margin in canvas units between the clamped marker and the canvas edge.
    /// </summary>
    private float Offset = 30;
    public GameObject SetTarget
    {
        set
        {
            Target = value;
        }
    }

    public string SetName
    {
        set
        {
            NameText = value;
        }
    }

    public Color SetColor
    {
        set
        {
            color = value;
        }
    }

    private CanvasGroup cg;

    void Start()
    {
        transform.SetParent(GameObject.Find(ConstData.UICanvas).transform,false);
        EnemyMarkRect = GetComponent<RectTransform>();
        // Moving the marker to first sibling draws it behind the canvas's other children.
        EnemyMarkRect.SetAsFirstSibling();
        CanvasRect = transform.parent.GetComponent<RectTransform>();
        Text = transform.Find("Name").GetComponent<Text>();
        Text.text = NameText;
        Text.color = color;
        GetComponentInChildren<Image>().color = color;
        cg = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        TempPos = ConstData.WorldToUIPoint(transform.parent.GetComponent<Canvas>(), Target.transform);
        transform.position = TempPos;
        // The position is tested after it is written to transform.position, so anchoredPosition
        // reflects where the target projects on the canvas.
        if (IsInView(EnemyMarkRect.anchoredPosition))
        {
            cg.alpha = 0;
        }
        else
        {
            cg.alpha = 1;
            //限制UI出现的位置
            EnemyMarkRect.anchoredPosition = new Vector2(
                            Mathf.Clamp(EnemyMarkRect.anchoredPosition.x, -CanvasRect.rect.width / 2 + Offset, CanvasRect.rect.width / 2 - Offset),
                            Mathf.Clamp(EnemyMarkRect.anchoredPosition.y, -CanvasRect.rect.height / 2 + Offset, CanvasRect.rect.height / 2 - Offset)
                                          );
            //计算UI旋转的方向：从画布中心指向目标
            EnemyMarkRect.up = (Vector3)TempPos - CanvasRect.position;
        }
    }

    /// <summary>
    /// Treats the canvas centre as the origin and returns true only when both coordinates lie
    /// strictly inside half the canvas width and height. A point exactly on an edge counts as out
    /// of view.
    /// </summary>
    private bool IsInView(Vector2 pos)
    {
        if (pos.x > -CanvasRect.rect.width / 2)
        {
            if (pos.x < CanvasRect.rect.width / 2)
            {
                if (pos.y > -CanvasRect.rect.height / 2)
                {
                    if (pos.y < CanvasRect.rect.height / 2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
