/*
 * Moves the camera in LateUpdate according to a CameraStatus state, easing it toward one of three
 * anchor transforms while the player is tracked. Each frame the offset is computed as player minus
 * anchor, so the lerp target, player minus offset, is the anchor's own world position.
 * SceneControl's OnStartGame switches the state to PlayGame, and OnResert puts the camera back at
 * the idle anchor. Other states are set through SetCameraState.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 摄像机位置控制
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    [Header("静止时相机位置")] public Transform idleTransform;

    [Header("游戏时相机位置")] public Transform playGameTransform;

    [Header("抵达终点时相机位置")] public Transform endTransform;

    public Transform playerTrans;

    public CameraStatus state;

    /// <summary>
    /// Recomputed every frame for the current state. In the Die state it is left as it was.
    /// </summary>
    private Vector3 positionOffset;

    private void OnEnable()
    {
        SceneControl.Instance.OnStartGame += GameStatusChange;
        SceneControl.Instance.OnResert += CameraPositionInit;
    }

    private void OnDisable()
    {
        SceneControl.Instance.OnStartGame -= GameStatusChange;
        SceneControl.Instance.OnResert -= CameraPositionInit;
    }


    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    private void LateUpdate()
    {
        switch (state)
        {
            //静止状态
            case CameraStatus.Idle:
                // Idle aims 0.5 above the anchor. With the anchor at (0,2,-5), the target is
                // (0,2.5,-5), and the camera closes 1% of the gap each frame.
                positionOffset = playerTrans.transform.position -
                                 (idleTransform.position + (Vector3.up * 0.5f));
                transform.LookAt(playerTrans);
                CameraMove(0.01f);
                break;
            //弹出动画
            case CameraStatus.SetOut:
                positionOffset = playerTrans.transform.position -
                                 playGameTransform.position;
                // Idle, SetOut and End turn the camera to face the player. PlayGame does not, so
                // during play the camera keeps its current rotation.
                transform.LookAt(playerTrans);
                CameraMove(0.05f);
                break;
            //游戏中状态
            case CameraStatus.PlayGame:
                positionOffset = playerTrans.transform.position -
                                 playGameTransform.position;
                // The default factor of 1 puts the camera on the anchor every frame, with no
                // easing.
                CameraMove();
                break;
            //抵达终点时状态
            case CameraStatus.End:
                positionOffset = playerTrans.transform.position -
                                 endTransform.position;
                transform.LookAt(playerTrans);
                CameraMove(0.01f);
                break;

            case CameraStatus.Die:
                // isMove false makes CameraMove return at once, so the camera freezes where it is.
                CameraMove(1, false);
                break;
            default:
                break;

        }
    }

    private void FixedUpdate()
    {
        
    }

    /// <summary>
    /// lerpTime is a fraction per frame, so the easing speed depends on frame rate. A value of 1
    /// snaps straight to the target.
    /// </summary>
    private void CameraMove(float lerpTime = 1, bool isMove = true)
    {
        if (!isMove)
        {
            return;
        }

        transform.position = Vector3.Lerp(transform.position, playerTrans.transform.position - positionOffset, lerpTime);
    }


    public void SetCameraState(CameraStatus _state)
    {
        state = _state;
        // Entering End also calls GameOver.
        if (state == CameraStatus.End)
        {
            GameOver();
        }
    }

    /// <summary>
    /// 相机位置回退
    /// </summary>
    private void CameraPositionInit()
    {
        // The anchor's local position is assigned as the camera's world position. The state then
        // goes back to Idle, so LateUpdate eases from there toward the idle target.
        transform.position = idleTransform.localPosition;
        state = CameraStatus.Idle;
    }

    /// <summary>
    /// 游戏状态的摄像机转变
    /// </summary>
    private void GameStatusChange()
    {
        state = CameraStatus.PlayGame;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameOver()
    {
        
    }
}
