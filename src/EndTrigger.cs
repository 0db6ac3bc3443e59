/*
 * A finish-line trigger. When the player enters during play, it puts the player in the end state
 * and spawns the level-pass effect; on level 1 it also advances the guide.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider info)
    {
        // The isPlaying check ignores any entry after play has stopped.
        if (info.tag == "Player" && SceneControl.Instance.isPlaying)
        {
            Debug.LogError("游戏结束............");
            Player.Instance.TheEndState();
            CreateEffect();
            if (SceneControl.Instance.CurLevel==1)
            {
                GuideMgr.Instance.AddStep();
            }
        }
    }

    private void CreateEffect()
    {
        // The effect is created under the trigger to take its pose, then moved to the trigger's
        // parent. Scale is reset after the move, so it is relative to that parent.
        GameObject effectGo = GameObject.Instantiate(RoadMgr.Instance.ef_passLevelGo, transform);

        effectGo.transform.localEulerAngles = Vector3.zero;
        effectGo.transform.localPosition = Vector3.zero;
        effectGo.SetActive(true);
        effectGo.transform.SetParent(transform.parent);
        effectGo.transform.localScale = Vector3.one;
    }
}
