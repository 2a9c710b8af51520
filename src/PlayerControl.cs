/*
 * Moves the main player by setting its Rigidbody velocity from keyboard axes or a mouse drag,
 * turned into camera-relative directions, and keeps the camera at a fixed offset from it. On
 * walkway ground tagged Way it scales the motion and lets the player follow downward slopes, with
 * extra speed on listed speed-up pieces. Player.EatOrPush calls AddForce on a bump, which pauses
 * steering for 0.4 s while a backward impulse plays out. Move speed comes from RoleData, first for
 * level 1 and then through the main player's myLevelUp callback.
 */
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;
using System;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened PlayerControl is the one used; Player calls
    /// AddForce through it.
    /// </summary>
    public static PlayerControl Instance;

    private CharacterController PlayerCC;
    private Rigidbody PlayerR;

    public GameObject CameraObj;
    public Vector3 CameraOffsetPos;

    /// <summary>
    /// 相机是否已经偏移了
    /// </summary>
    private bool IsCameraOffset;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float speed = 5f;

    /// <summary>
    /// Rounded local height from the previous steering frame, compared with the current one to tell
    /// whether the player is descending.
    /// </summary>
    private float OldY;

    /// <summary>
    /// 角色方向
    /// </summary>
    private Vector3 Orientation = Vector3.zero;

    /// <summary>
    /// 鼠标起始位置
    /// </summary>
    private Vector3 MouseStartPos = Vector3.zero;

    /// <summary>
    /// 是否受到之前的力
    /// </summary>
    private bool IsAddForce;

    /// <summary>
    /// 碰撞到墙时，减速计时
    /// </summary>
    private float AddForceInterval;

    /// <summary>
    /// 碰撞补偿值，数值越小与大玩家或者大石头碰撞时，碰撞的弹力越大
    /// </summary>
    public float CompensationValue = 1.6f;

    void Awake()
    {
        Instance = this;

        PlayerCC = transform.GetComponent<CharacterController>();

        PlayerR = gameObject.GetComponent<Rigidbody>();
        CameraObj = Camera.main.gameObject;

        // The model child's yaw is matched to the start camera's, so the player first faces the
        // camera's heading; pitch and roll are kept.
        Vector3 cameraRotation = CreateGame.Instance.CurStartPosData.GetCameraRotation();
        Vector3 modelRotation = transform.GetChild(0).rotation.eulerAngles;
        modelRotation.y = cameraRotation.y;
        transform.GetChild(0).rotation = Quaternion.Euler(modelRotation);

        LevelUp(1);
    }

    void Start()
    {
        PlayerManage.GetInstance().MainPlayer.myLevelUp = LevelUp;
    }

    private void LevelUp(int curLevel)
    {
        speed = GameCache.GetInstance().RoleData[curLevel].MoveSpeed;
    }

    void Update()
    {
        if (CreateGame.Instance.IsStartGame)
        {
            if (!IsAddForce)
            {
                // Counts only while no bounce is active; AddForce needs more than 0.1 s of this
                // before another bounce can start.
                AddForceInterval += Time.deltaTime;

                // The offset is captured on the first steering frame after each game start and
                // then held, so the camera keeps that framing.
                if (!IsCameraOffset)
                {
                    CameraOffsetPos = CameraObj.transform.position - transform.position;
                    IsCameraOffset = true;
                }

                // 获取相机对象前方向，相机会跟随player所在位置
                Vector3 vForward = CameraObj.transform.TransformDirection(Vector3.forward);
                Vector3 vRight = CameraObj.transform.TransformDirection(Vector3.right);

                // Forward is rebuilt as the camera's right vector turned 90 degrees in the ground
                // plane, so camera pitch has no effect: right (1, 0, 0) gives forward (0, 0, 1).
                vForward.y = 0;
                vForward.x = -vRight.z;
                vForward.z = vRight.x;

                //获取玩家水平移动
                float horizontal = Input.GetAxis("Horizontal");
                //获取玩家竖直移动
                float vertical = Input.GetAxis("Vertical");

                if (Input.GetMouseButton(0))
                {
                    if (MouseStartPos == Vector3.zero)
                    {
                        MouseStartPos = Input.mousePosition;
                    }
                    else
                    {
                        // Drag distance is scaled by a sixth of the screen: on a 1200-pixel-high
                        // screen, a 100-pixel upward drag gives vertical 0.5. The values are not
                        // clamped here.
                        vertical = (Input.mousePosition.y - MouseStartPos.y) / (Screen.height / 6);

                        horizontal = (Input.mousePosition.x - MouseStartPos.x) / (Screen.width / 6);
                    }
                }
                else
                {
                    MouseStartPos = Vector3.zero;
                }

                //计算玩家的最终方向
                Vector3 tempOrientation = vForward * vertical + vRight * horizontal;

                RaycastHit hit;
                Vector3 pos = transform.position;
                pos.y += 0.1f;
                float speedUpRate = 1;
                if (Physics.Raycast(pos, -Vector3.up, out hit, Mathf.Infinity, LayerMask.GetMask("WalkArea")))
                {
                    if (hit.transform.gameObject.tag == "Way")
                    {
                        float tempY = (float)Math.Round(transform.localPosition.y, 3);
                        //如果角色处于下落状态，方向不变，否则方向改变
                        if (OldY > tempY)
                        {
                            // While descending, y follows the drop to the ground hit under the
                            // player, and it is tripled on speed-up pieces.
                            tempOrientation.y = hit.point.y - transform.position.y;
                            for (int i = 0; i < CreateGame.Instance.CurStartPosData.GetSpeedUpList().Count; i++)
                            {
                                if (hit.transform.name == CreateGame.Instance.CurStartPosData.GetSpeedUpList()[i])
                                {
                                    tempOrientation.y *= 3;
                                    speedUpRate = 1.8f;
                                }
                            }
                        }
                        else
                        {
                            tempOrientation.y = 0;
                            for (int i = 0; i < CreateGame.Instance.CurStartPosData.GetSpeedUpList().Count; i++)
                            {
                                if (hit.transform.name == CreateGame.Instance.CurStartPosData.GetSpeedUpList()[i])
                                {
                                    speedUpRate = 1.8f;
                                }
                            }
                        }
                        // On walkways the input is clamped per axis rather than normalized, and x
                        // alone also takes CompensationValue and the speed-up rate. Example at
                        // speed 5 with full right input on a speed-up piece: x = 1 * 1.6 * 1.8 * 5
                        // = 14.4.
                        tempOrientation.x = Mathf.Clamp(tempOrientation.x, -1f, 1f) * CompensationValue * speedUpRate;
                        tempOrientation.z = Mathf.Clamp(tempOrientation.z, -1f, 1f);
                        tempOrientation.y = Mathf.Clamp(tempOrientation.y, -1f, 1f);
                        tempOrientation = speed * tempOrientation;
                    }
                    else
                    {
                        // Off walkways, or with no WalkArea hit, the direction is normalized, so
                        // the magnitude equals speed, or zero with no input.
                        tempOrientation = speed * tempOrientation.normalized;
                    }
                }
                else
                {
                    tempOrientation = speed * tempOrientation.normalized;
                }
                // Stored for AddForce, which pushes the player opposite this last heading.
                Orientation = tempOrientation.normalized;

                PlayerR.velocity = tempOrientation;

                // Rounded to three decimals before the next frame's comparison, so tiny height
                // changes below that are not read as descent.
                OldY = (float)Math.Round(transform.localPosition.y, 3);
                Vector3 lookAt = transform.position;
                // Facing uses the raw inputs on world X and Z, not the camera-relative direction.
                lookAt.z += vertical;
                lookAt.x += horizontal;
                transform.LookAt(lookAt);

            }

            // Follows every frame of a started game, including during a bounce.
            CameraObj.transform.position = transform.position + CameraOffsetPos;
        }
        else
        {
            // Cleared so the offset is captured again at the next start.
            IsCameraOffset = false;
        }
    }

    /// <summary>
    /// 碰撞墙体造成减速
    /// </summary>
    public void AddForce()
    {
        // A call during a bounce, or within 0.1 s of steering after the last one, is ignored.
        if (!IsAddForce && AddForceInterval > 0.1f)
        {
            AddForceInterval = 0;
            IsAddForce = true;
            //速度归零
            PlayerR.Sleep();
            // The impulse strength is the Bounciness of the player's current level, applied
            // opposite the last heading; steering stays off until AddForceOver runs 0.4 s later.
            PlayerR.AddForce(-Orientation * GameCache.GetInstance().RoleData[gameObject.GetComponent<BasePlayer>()._CurLevel].Bounciness);
            Invoke("AddForceOver", 0.4f);
        }
    }

    /// <summary>
    /// Ends the bounce and halts the body again, so steering restarts from rest on the next frame.
    /// </summary>
    private void AddForceOver()
    {
        IsAddForce = false;
        PlayerR.Sleep();
        CancelInvoke("AddForceOver");
    }
}
