/*
 * Drives the human player's rolling ball. While the game is playing, holding the mouse button
 * steers it along x and releasing it steers it along z. Steering works by easing the Rigidbody's
 * horizontal velocity toward curSpeed, at a rate set by curAccelerated. Both values come from
 * SceneControl's speed and acceleration percents, and the buff calls, RefreshSpeed and NormalState
 * set them again. SceneControl's reset and start events run Restart and InitData, and isFire gates
 * all motion in Update. Falling below y -1 calls Die, which pauses play; PrepareRevive and then
 * Revive put the ball back at the last road tile entered and ramp its acceleration up again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Player_AI reads its _state to freeze AI racers while this player is dead.
    /// </summary>
    public static Player Instance;
    public Transform player_outside;
    public Transform player_inside;
    /// <summary>
    /// Child that is turned toward 0 or 90 degrees about y to face the current direction; effects
    /// are spawned under it.
    /// </summary>
    public Transform mode;
    public GameObject trail;
    public GameObject addSpeedTrail;
    /// <summary>
    /// Physics material that InitData puts on the sphere collider and Restart removes.
    /// </summary>
    public PhysicMaterial playerPM;
    /// <summary>
    /// Shown only while the race is running and this racer's RankDetail rank is 1.
    /// </summary>
    public GameObject kingGo;

    //--------------------速度数据-------------------------
    [Header("初始速度")]
    public float startSpeed = 10f;

    [Header("速度增量")]
    public float add_speed = 0.05f;

    //--------------------加速度数据-----------------------
    [Header("初始加速度")]
    public float startAccelerated = 10f;

    [Header("加速度增量")]
    public float add_accelerated = 0.05f;

    //---------------------------------------------------
    [Header("速度等级上限")]
    public int limitLevel = 10;

    [Header("加速度等级上限")]
    public int limitLevel_ac = 10;

    [Header("旋转速度")]
    public float rotateSpeed = 360f;


    //---------------------------------------------------
    [Header("速度倍率")]
    public float speedMul = 2f;


    /// <summary>
    /// Where PrepareRevive teleports the ball; set to the position of each f_road or r_road tile
    /// entered, at height 0.4.
    /// </summary>
    public Vector3 revivePos;


    //-----------------------------------------------------
    public PlayerState _state = PlayerState.Alive; 

    //-----------------------------------------------------
    private float curSpeed;
    /// <summary>
    /// Lerp rate per second for velocity, times 25 for turning the model; at 0 the velocity stays
    /// as it is.
    /// </summary>
    private float curAccelerated;
    private Rigidbody _rig;

    /// <summary>
    /// Seconds in a row with no ground under the ball; reset whenever the raycast hits.
    /// </summary>
    private float dieTimer = 0;



    private float _acTimer = 0;
    private float _rightV = 0;
    private float _forwordV = 0;

    private float _rightDis = 0;
    private float _forwardDis = 0;


    /// <summary>
    /// Switch for Update's movement: Restart, Die and ArriveEndPoint clear it, and Start, InitData
    /// and PrepareRevive set it.
    /// </summary>
    private bool isFire = true;

    private void OnEnable()
    {
        // Each subscription has a matching removal in OnDisable, so a disabled player gets no
        // reset, start or skin events; SceneControl and SkinMgr must exist before this enables.
        SceneControl.Instance.OnResert += Restart;
        SceneControl.Instance.OnStartGame += InitData;
        SkinMgr.Instance.OnSwitchSkin += PlayMaterialReplace;

        // Applies the current skin at once instead of waiting for the first skin switch.
        PlayMaterialReplace();
    }

    private void OnDisable()
    {
        SceneControl.Instance.OnResert -= Restart;
        SceneControl.Instance.OnStartGame -= InitData;
        SkinMgr.Instance.OnSwitchSkin -= PlayMaterialReplace;
    }

    private IEnumerator WaitPlaySound()
    {
        yield return new WaitForSeconds(0.1f);

        SoundSys.Instance.PlaySoundByType(SoundType.Down);
    }


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RefreshSpeed();

        _rig = GetComponent<Rigidbody>();
        // Gravity stays off until AddRigbody, and RigidbodyVelocityControl never changes y, so
        // until then nothing pulls the ball down.
        _rig.useGravity = false;

        // This sets gravity for the whole scene, not only for this body.
        Physics.gravity = Vector3.down * 10;

        isFire = true;

        RoadMgr.Instance.UpLoadRoad();
    }


    void Update()
    {


        // The player does not check isWaiting, so it keeps rolling while AI racers wait after a
        // revive.
        if (isFire && SceneControl.Instance.isPlaying)
        {
            trail.SetActive(true);

            // Spins the outer shell about x for the rolling look; only the velocity moves the
            // ball.
            player_outside.Rotate(Vector3.right * rotateSpeed * Time.deltaTime);

            // Every frame with the button held steers along +x; every frame without it steers
            // along +z.
            if (Input.GetMouseButton(0))
            {

                MoveRight();
            }
            else
            {

                MoveForward();
            }


            // Pressing and releasing each mark a turn with an effect and a drift sound.
            if (Input.GetMouseButtonDown(0))
            {
                CreateTurnAroundEffect();

                SoundSys.Instance.PlaySpecialSound(SpecialSoundType.Drifting_Right);
            }

            if (Input.GetMouseButtonUp(0))
            {
                CreateTurnAroundEffect();
                SoundSys.Instance.PlaySpecialSound(SpecialSoundType.Drifting_Forward);
            }


            // Die clears isFire, so from the next frame this block stops running and Die is not
            // repeated.
            if (transform.localPosition.y <= -1f)
            {
                Die();
            }

            // With no layer-10 ground within 5 units below, the ball stops being driven. After 2
            // seconds in a row, its collider becomes a trigger and no longer collides physically.
            if (!RayCastDetection(5f))
            {
                curSpeed = 0f;
                dieTimer += Time.deltaTime;

                if (dieTimer >= 2f)
                {
                    GetComponent<SphereCollider>().isTrigger = true;
                    dieTimer = 0f;
                }
            }
            else
            {
                // Speed lost off the road comes back once the ground is hit; a boost or slow set by
                // AddSpeedBuff or CutSpeedBuff lasts until NormalState. Integer division by 5
                // truncates: a percent of 112 gives 12 / 5 = 2 steps, so 10 * (2 * 0.05 + 1) * 2 = 22.
                if (curSpeed == 0f)
                {
                    curSpeed = startSpeed * ((SceneControl.Instance.CurSpeedPercent - 100) / 5 * add_speed + 1) * speedMul;
                }
                dieTimer = 0f;
            }

            // RankDetail must be on the same object; it is looked up every frame.
            kingGo.SetActive(GetComponent<RankDetail>()._rankNum == 1);

            // Uses the dim skin material while moving and the normal skin material otherwise.
            ReplaceMaterial(true);
        }
        else
        {
            trail.SetActive(false);
            kingGo.SetActive(false);
            ReplaceMaterial(false);
        }
    }


    private void FixedUpdate()
    {

    }

    //向前移动
    void MoveForward()
    {
        RigidbodyVelocityControl(curSpeed, 0f);

        // Vector3.Lerp clamps its factor to 1: with curAccelerated 10 at 0.02-second frames the
        // factor is 10 * 0.02 * 25 = 5, so the model snaps straight to 0 degrees.
        mode.localEulerAngles = Vector3.Lerp(mode.localEulerAngles, Vector3.zero, curAccelerated * Time.deltaTime * 25 * 1);
    }

    //向右移动
    void MoveRight()
    {
        RigidbodyVelocityControl(0f, curSpeed);

        mode.localEulerAngles = Vector3.Lerp(mode.localEulerAngles, Vector3.up * 90f, curAccelerated * Time.deltaTime * 25 * 1);
    }

    /// <summary>
    /// 速度控制
    /// </summary>
    /// <param name="f_curSpeed"></param>
    /// <param name="r_curSpeed"></param>
    void RigidbodyVelocityControl(float f_curSpeed, float r_curSpeed)
    {
        // Mathf.Lerp clamps the factor curAccelerated * deltaTime to 1. With 10 and 0.02 seconds,
        // z moves from 0 toward a target of 40 by 8 that frame. y is kept, so falling and bouncing
        // are left to physics.
        _forwordV = Mathf.Lerp(_rig.velocity.z, f_curSpeed, curAccelerated * Time.deltaTime);
        _rightV = Mathf.Lerp(_rig.velocity.x, r_curSpeed, curAccelerated * Time.deltaTime);

        _rig.velocity = new Vector3(_rightV, _rig.velocity.y, _forwordV);
    }

    //重新开始
    private void Restart()
    {
        // Brings the ball to rest at height 0.6 with all rotations cleared, and leaves isFire
        // false so Update does not move it until InitData or PrepareRevive sets it again.
        _rig.useGravity = false;

        _rig.velocity = Vector3.zero;

        GetComponent<SphereCollider>().isTrigger = false;

        // Removes the physics material; InitData puts playerPM back.
        GetComponent<SphereCollider>().material = null;

        transform.localPosition = Vector3.up * .6f;
        transform.localEulerAngles = Vector3.zero;
        player_outside.localEulerAngles = Vector3.zero;
        mode.localEulerAngles = Vector3.zero;

        isFire = false;

        PlayMaterialReplace();

        RoadMgr.Instance.UpLoadRoad();

        EnvironmentMgr.Instance.SetEnviroSys();
    }

    /// <summary>
    /// 预设数据初始化
    /// </summary>
    private void InitData()
    {
        // Readies a new run: alive, solid collider, height 0.4, revive point at the start, road
        // index 0 and boost trail off.
        isFire = true;

        _state = PlayerState.Alive;

        GetComponent<SphereCollider>().isTrigger = false;

        transform.localPosition = Vector3.up * .4f;

        mode.localEulerAngles = Vector3.zero;

        // Vector3.right as Euler angles gives a 1-degree x rotation, not zero.
        player_outside.localEulerAngles = Vector3.right;

        PlayMaterialReplace();


        GetComponent<RankDetail>()._curRoadIndex = 0;


        GetComponent<SphereCollider>().material = playerPM;


        revivePos = Vector3.up * .4f;

        addSpeedTrail.SetActive(false);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    void Die()
    {
        // Stops input and play. isPlaying false halts this Update block and the AI racers, and
        // isWaiting stays true until WaitingAction clears it after a revive.
        isFire = false;
        _state = PlayerState.Die;
        SceneControl.Instance.isPlaying = false;
        SceneControl.Instance.isWaiting = true;

        CameraControl.Instance.SetCameraState(CameraStatus.Die);

        UIMgr.Instance.ShowDlg(UIDlgId.ReviveDlg);

        if (SceneControl.Instance.CurLevel == 1)
        {
            UIMgr.Instance.HideDlg(UIDlgId.GuideDlg);
        }

        Debug.LogError("Die..........");


    }

    /// <summary>
    /// Turns the model about y at 15 degrees per second. The loop never ends, so it lasts until the
    /// caller stops it or the object is disabled. Yielding a float waits one frame.
    /// </summary>
    public IEnumerator PlayerSlowAction()
    {
        while (true)
        {
            mode.localEulerAngles += Vector3.up * Time.deltaTime * 15;
            yield return Time.deltaTime;
        }
    }

    public void PlayEilerAnglesSet()
    {
        mode.localEulerAngles = Vector3.zero;
    }

    public void AddRigbody()
    {
        // Lets the ball fall under the scene gravity set in Start.
        _rig.useGravity = true;
    }


    //复活处理
    public void PrepareRevive()
    {
        // Puts the ball at revivePos, at rest, with a solid collider and input on; play stays
        // paused until Revive sets isPlaying.
        GetComponent<SphereCollider>().isTrigger = false;

        _state = PlayerState.Alive;

        transform.position = revivePos;

        _rig.velocity = Vector3.zero;

        isFire = true;

        CameraControl.Instance.SetCameraState(CameraStatus.PlayGame);
    }

    public void Revive()
    {
        SceneControl.Instance.isPlaying = true;

        // AI racers check isWaiting, so they hold still until this player is back in first place.
        StartCoroutine(WaitingAction());

        StartCoroutine(CurAcceleratedAddBackRevive());
    }

    private IEnumerator WaitingAction()
    {
        // Loops once per frame while this player's rank is worse than 1.
        while (GetComponent<RankDetail>()._rankNum > 1)
        {
            yield return Time.deltaTime;
        }

        SceneControl.Instance.isWaiting = false;
    }

    /// <summary>
    /// 将加速度恢复至原状
    /// </summary>
    private IEnumerator CurAcceleratedAddBackRevive()
    {
        // At 0, RigidbodyVelocityControl's lerp factor is 0, so the ball, at rest after
        // PrepareRevive, speeds up only as this climbs. timer grows by deltaTime but is capped at
        // 0.05, so each frame closes at most 5% of the gap. With target 10 and 0.02-second frames
        // the values run 0, 0.2, 0.59, then 5% steps until within 0.1.
        curAccelerated = 0;
        float timer = 0f;

        float target = startAccelerated * ((SceneControl.Instance.CurAcceleratedPercent - 100) / 5 * add_accelerated + 1);

        while (Mathf.Abs(curAccelerated - target) > .1f)
        {
            timer += Time.deltaTime;
            timer = Mathf.Min(timer, .05f);
            curAccelerated = Mathf.Lerp(curAccelerated, target, timer);

            yield return Time.deltaTime;
        }

        Debugger.LogError("加速度呢......");
    }

    /// <summary>
    /// 到达终点
    /// </summary>
    /// <returns></returns>
    private IEnumerator ArriveEndPoint()
    {
        // Clearing isFire stops Update from driving the ball. The loop then eases velocity toward
        // zero at the curAccelerated rate until its magnitude is 0.1 or less, and zeroes it.
        isFire = false;
        yield return null;

        while (Vector3.Distance(_rig.velocity, Vector3.zero) > .1f)
        {
            RigidbodyVelocityControl(0f, 0f);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        _rig.velocity = Vector3.zero;
    }

    public void TheEndState()
    {
        // Ends the run: rank updates stop, the music gives way to the pass sound, the ball brakes,
        // and the pass dialog appears one second later.
        GameMgr.Instance.isUpdateRank = false;
        SoundSys.Instance.PlayBGMusic(BgMusicType.None);
        SoundSys.Instance.PlaySoundByType(SoundType.PassLevel);

        StartCoroutine(ArriveEndPoint());

        CameraControl.Instance.SetCameraState(CameraStatus.End);

        StartCoroutine(DelayedShowPassDlg());
    }

    private IEnumerator PassMoveAni()
    {
        var pos = this.transform.position + Vector3.right * 3;


        while (Mathf.Abs(Vector3.Distance(this.transform.position, pos)) > .1f)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, pos, .1f);

            yield return new WaitForSeconds(Time.deltaTime);
        }

    }

    IEnumerator DelayedShowPassDlg()
    {
        yield return new WaitForSeconds(1f);
        UIMgr.Instance.ShowDlg(UIDlgId.PassDlg);
        PlayWindow.Instance.RankSetActive(false);
    }

    //玩家处于加速Buff
    public void AddSpeedBuff()
    {
        CreateAddSpeedEffect();

        // The trail marks the boost while it lasts.
        addSpeedTrail.SetActive(true);

        SoundSys.Instance.PlaySpecialSound(SpecialSoundType.EatBuff_AS);

        // Twice the normal target speed and twice the normal acceleration.
        curSpeed = startSpeed * ((SceneControl.Instance.CurSpeedPercent - 100) / 5 * add_speed + 1) * 2 * speedMul;
        curAccelerated = startAccelerated * ((SceneControl.Instance.CurAcceleratedPercent - 100) / 5 * add_accelerated + 1) * 2;
    }

    public void CutSpeedBuff()
    {
        // Halves the current velocity at once, then aims for 0.1 of the normal speed with 0.3 of
        // the normal acceleration, so the ball approaches the low speed slowly.
        _rig.velocity *= 0.5f;

        curSpeed = startSpeed * ((SceneControl.Instance.CurSpeedPercent - 100) / 5 * add_speed + 1) * 0.1f * speedMul;
        curAccelerated = startAccelerated * ((SceneControl.Instance.CurAcceleratedPercent - 100) / 5 * add_accelerated + 1) * .3f;
    }

    //恢复正常速度
    public void NormalState()
    {
        // Same values as RefreshSpeed, and also hides the boost trail.
        addSpeedTrail.SetActive(false);

        curSpeed = startSpeed * ((SceneControl.Instance.CurSpeedPercent - 100) / 5 * add_speed + 1) * speedMul;
        curAccelerated = startAccelerated * ((SceneControl.Instance.CurAcceleratedPercent - 100) / 5 * add_accelerated + 1);
    }

    //皮肤替换
    private void ReplaceMaterial(bool isMove = false)
    {
        // The index is CurSkinIndex minus 1, so skin 1 maps to entry 0; the dim list is indexed
        // the same way and needs as many entries.
        var skinMat = isMove ? Launch.Instance._skinDimMaterialCongfig.materialSkinList : Launch.Instance._skinMaterialCongfig.materialSkinList;

        int curIndex = SkinMgr.Instance.CurSkinIndex - 1;

        player_outside.GetComponent<MeshRenderer>().material = skinMat[curIndex];
    }

    private void PlayMaterialReplace()
    {
        // Puts the normal skin on both shells; ReplaceMaterial then swaps only the outer one each
        // frame.
        var skinMat = Launch.Instance._skinMaterialCongfig.materialSkinList;

        int curIndex = SkinMgr.Instance.CurSkinIndex - 1;

        player_outside.GetComponent<MeshRenderer>().material = skinMat[curIndex];

        player_inside.GetComponent<MeshRenderer>().material = skinMat[curIndex];
    }

    private bool RayCastDetection(float length)
    {
        RaycastHit hit;

        // The mask has only bit 10 set, so the ray hits only layer-10 colliders; DrawLine shows
        // the ray in the editor's Scene view.
        int lay = (1 << 10);

        bool b = Physics.Raycast(transform.position, Vector3.down, out hit, length, lay);
        Debug.DrawLine(transform.position, transform.position + Vector3.down * length, Color.red);
        return b;
    }

    public void RefreshSpeed()
    {
        // Recomputes the normal target speed and acceleration from SceneControl's current
        // percents, replacing any buff values.
        curSpeed = startSpeed * ((SceneControl.Instance.CurSpeedPercent - 100) / 5 * add_speed + 1) * speedMul;
        curAccelerated = startAccelerated * ((SceneControl.Instance.CurAcceleratedPercent - 100) / 5 * add_accelerated + 1);
    }

    private void OnTriggerEnter(Collider info)
    {
        if (info.tag == "f_road" || info.tag == "r_road")
        {
            // Only road tiles move the revive point; x and z come from the tile's position.
            revivePos = new Vector3(info.transform.position.x, .4f, info.transform.position.z);

            if (SceneControl.Instance.CurLevel == 1)
            {
                GuideMgr.Instance.AddStep();
            }
        }
    }

    /// <summary>
    /// 生成加速特效
    /// </summary>
    void CreateAddSpeedEffect()
    {
        // Stays parented under mode, so the boost effect follows the ball.
        var effect = GameObject.Instantiate(RoadMgr.Instance.ef_addSpeedGo, mode.transform);

        effect.transform.localEulerAngles = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;

        effect.SetActive(true);
    }

    /// <summary>
    /// 生成转弯特效
    /// </summary>
    void CreateTurnAroundEffect()
    {
        var effect = GameObject.Instantiate(RoadMgr.Instance.ef_turnAroundGo, mode.transform);

        effect.transform.localEulerAngles = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;

        effect.SetActive(true);

        // Spawned at mode's pose, then detached so the effect stays where the turn happened
        // instead of following the ball.
        effect.transform.parent = null;
    }
}
