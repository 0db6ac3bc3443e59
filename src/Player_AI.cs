/*
 * Drives an AI racer along the road without input. Entering a tile tagged r_road or f_road
 * switches it to forward or right movement, and addSpeed, cutSpeed and end tiles change its speed
 * or brake it. Target speed and acceleration come from the level, capped by limitLevel and
 * limitLevel_ac, and velocity eases toward them as the player's does. It holds still while play is
 * paused or waiting, and it loses horizontal speed while the player is dead. Falling below y -1
 * removes it from the rank list and destroys it two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_AI : MonoBehaviour
{
    public Transform player_outside;
    public Transform player_inside;
    public Transform mode;
    /// <summary>
    /// Set by road-tile triggers; Update moves along z for Forward and along x for Right.
    /// </summary>
    public MoveState curState;
    public GameObject trail;
    public GameObject addSpeedTrail;
    public GameObject kingGo;

    //--------------------速度数据-------------------------
    [Header("速度初始值")]
    public float startSpeed = 10f;

    [Header("速度增量")]
    public float add_speed = 0.05f;

    /// <summary>
    /// Added once to the multiplier for any level above 0.
    /// </summary>
    [Header("速度增幅常量")]
    public float add_speed_const = 0.05f;

    //--------------------加速度数据-----------------------
    [Header("加速度初始值")]
    public float startAccelerated = 10f;

    [Header("加速度增量")]
    public float add_accelerated = 0.05f;

    [Header("加速度增幅常量")]
    public float add_accelerated_const = 0.05f;

    //---------------------------------------------------
    [Header("等级上限")]
    public int limitLevel = 20;

    [Header("加速度等级上限")]
    public int limitLevel_ac = 20;

    [Header("旋转速度")]
    public float rotateSpeed = 360f;


    //---------------------------------------------------
    [Header("速度倍率")]
    public float speedMul = 2f;


    //-----------------------------------------------------
    private float curSpeed;
    private float curAccelerated;
    private Rigidbody _rig;

    private float dieTimer = 0;

    /// <summary>
    /// Random skin picked in InitData; ReplaceMaterial reuses it every frame.
    /// </summary>
    private int _skinIndex = 0;



    private float _acTimer = 0;
    private float _rightV = 0;
    private float _forwordV = 0;

    private float _rightDis = 0;
    private float _forwardDis = 0;


    /// <summary>
    /// Cleared by Die and ArriveEndPoint; nothing here sets it back.
    /// </summary>
    private bool isFire = true;

    private void OnEnable()
    {
        // Plays the Down sound 0.1 seconds after each enable.
        StartCoroutine(WaitPlaySound());
    }

    private IEnumerator WaitPlaySound()
    {
        yield return new WaitForSeconds(0.1f);

        SoundSys.Instance.PlaySoundByType(SoundType.Down);
    }

    void Start()
    {
        GetComponent<SphereCollider>().isTrigger = false;

        // level is the level number minus 1, capped at limitLevel. Level 5 gives 4, so 10 * (1 +
        // 0.05 * 4 + 0.05) * 2 = 25. Level 1 gives 0 with no constant, so 20. Level 30 caps at 20,
        // giving 41.
        int level = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel);
        curSpeed = startSpeed * (1f + add_speed * level + (level > 0 ? add_speed_const : 0f)) * speedMul;

        int level_ac = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel_ac);
        curAccelerated = startAccelerated * (1f + add_accelerated * level_ac + (level_ac > 0 ? add_accelerated_const : 0f));

        _rig = GetComponent<Rigidbody>();

        curState = MoveState.Forward;

        addSpeedTrail.SetActive(false);

        // InitData runs only here, so each AI keeps one random skin.
        InitData();
    }


    void Update()
    {
        // While the player is dead, horizontal velocity is zeroed every frame with y kept, and the
        // rest of Update is skipped, so trail and materials keep their last state.
        if (Player.Instance._state == PlayerState.Die)
        {
            _rig.velocity = new Vector3(0f, _rig.velocity.y, 0f);
            return;

        }

        // Unlike the player, AI racers also stop while isWaiting is set after a revive.
        if (isFire && SceneControl.Instance.isPlaying && !SceneControl.Instance.isWaiting)
        {
            trail.SetActive(true);

            player_outside.Rotate(Vector3.right * rotateSpeed * Time.deltaTime);

            switch (curState)
            {
                case MoveState.Right:

                    MoveRight();
                    break;
                case MoveState.Forward:

                    MoveForward();
                    break;
                default:
                    break;
            }

            if (transform.localPosition.y <= -1f)
            {
                Die();
            }

            // Same off-road rule as the player: speed drops to 0, and after 2 seconds without
            // ground the collider becomes a trigger.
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
                // Speed lost off the road comes back once the ground is hit; a pad's speed lasts
                // until OnTriggerExit.
                if (curSpeed == 0f)
                {
                    int level = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel);
                    curSpeed = startSpeed * (1f + add_speed * level + (level > 0 ? add_speed_const : 0f)) * speedMul;
                }

                dieTimer = 0f;
            }

            kingGo.SetActive(GetComponent<RankDetail>()._rankNum == 1);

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

    /// <summary>
    /// 预设数据初始化
    /// </summary>
    private void InitData()
    {
        var skinMat = Launch.Instance._skinMaterialCongfig.materialSkinList;

        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count - 1;
        // the dim list must have at least that many entries.
        _skinIndex = Random.Range(0, skinMat.Count);

        player_outside.GetComponent<MeshRenderer>().material = skinMat[_skinIndex];

        player_inside.GetComponent<MeshRenderer>().material = skinMat[_skinIndex];
    }


    private void ReplaceMaterial(bool isMove = false)
    {
        var skinMat = isMove ? Launch.Instance._skinDimMaterialCongfig.materialSkinList : Launch.Instance._skinMaterialCongfig.materialSkinList;

        player_outside.GetComponent<MeshRenderer>().material = skinMat[_skinIndex];
    }

    //向前移动
    void MoveForward()
    {
        RigidbodyVelocityControl(curSpeed, 0f);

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
        // Same easing as the player's: the factor curAccelerated * deltaTime is clamped to 1, and
        // y is left to physics.
        _forwordV = Mathf.Lerp(_rig.velocity.z, f_curSpeed, curAccelerated * Time.deltaTime);
        _rightV = Mathf.Lerp(_rig.velocity.x, r_curSpeed, curAccelerated * Time.deltaTime);

        _rig.velocity = new Vector3(_rightV, _rig.velocity.y, _forwordV);
    }

    /// <summary>
    /// 到达终点
    /// </summary>
    /// <returns></returns>
    private IEnumerator ArriveEndPoint()
    {
        // Stops Update's driving, waits one frame, then brakes to a halt.
        isFire = false;
        yield return null;

        while (Vector3.Distance(_rig.velocity, Vector3.zero) > .1f)
        {
            RigidbodyVelocityControl(0f, 0f);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        _rig.velocity = Vector3.zero;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    void Die()
    {
        isFire = false;

        // Removing its RankDetail keeps the racer out of GameMgr's rank list; the object itself is
        // destroyed 2 seconds later.
        GameMgr.Instance._rankDetailList.Remove(GetComponent<RankDetail>());

        Destroy(gameObject, 2);
    }

    private bool RayCastDetection(float length)
    {
        RaycastHit hit;

        int lay = (1 << 10);

        bool b = Physics.Raycast(transform.position, Vector3.down, out hit, length, lay);
        Debug.DrawLine(transform.position, transform.position + Vector3.down * length, Color.red);
        return b;
    }

    private void OnTriggerEnter(Collider info)
    {
        // Both levels are computed for every trigger but used only by the speed cases.
        int level = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel);

        int level_ac = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel_ac);

        switch (info.tag)
        {
            // Entering r_road sets Forward and entering f_road sets Right, each with a turn
            // effect.
            case "r_road":

                curState = MoveState.Forward;
                CreateTurnAroundEffect();
                break;

            case "f_road":

                curState = MoveState.Right;
                CreateTurnAroundEffect();
                break;

            case "addSpeed":

                CreateAddSpeedEffect();

                addSpeedTrail.SetActive(true);
                // Twice the normal speed and acceleration; at level 4 the speed is 50.
                curSpeed = startSpeed * (1f + add_speed * level + (level > 0 ? add_speed_const : 0f)) * 2f * speedMul;
                curAccelerated = startAccelerated * (1f + add_accelerated * level_ac + (level_ac > 0 ? add_accelerated_const : 0f)) * 2f;
                break;

            case "cutSpeed":
                // Halves the current velocity, then aims for 0.1 of the normal speed with 0.3 of
                // the normal acceleration.
                _rig.velocity *= 0.5f;

                curSpeed = startSpeed * (1f + add_speed * level + (level > 0 ? add_speed_const : 0f)) * .1f * speedMul;
                curAccelerated = startAccelerated * (1f + add_accelerated * level_ac + (level_ac > 0 ? add_accelerated_const : 0f)) * .3f;
                break;

            case "end":

                // Only brakes here; RankDetail on the same object records the finishing place.
                StartCoroutine(ArriveEndPoint());

                break;

            default:
                break;
        }
    }

    private void OnTriggerExit(Collider info)
    {
        int level = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel);

        int level_ac = Mathf.Min(SceneControl.Instance.CurLevel - 1, limitLevel_ac);

        // Leaving a boost or slow pad restores the normal values.
        if (info.tag == "addSpeed" || info.tag == "cutSpeed")
        {
            addSpeedTrail.SetActive(false);
            curSpeed = startSpeed * (1f + add_speed * level + (level > 0 ? add_speed_const : 0f)) * speedMul;
            curAccelerated = startAccelerated * (1f + add_accelerated * level_ac + (level_ac > 0 ? add_accelerated_const : 0f));
        }
    }

    /// <summary>
    /// 生成加速特效
    /// </summary>
    void CreateAddSpeedEffect()
    {
        // Stays parented, so the boost effect follows the racer.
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

        // Detached after being placed at mode, so the effect stays at the turn spot.
        effect.transform.parent = null;


    }
}
