/*
 * A spinning coin. When the player touches it, it plays the pickup sound, adds coins through
 * SceneControl, spawns an effect and destroys itself.
 */
using UnityEngine;

public class GoldTrigger : MonoBehaviour
{
    public Transform goldTrans;

    void Start ()
	{
		
	}

    void Update()
    {
        // Turns 4 degrees per frame rather than per second, so the spin speed follows the frame
        // rate.
        goldTrans.Rotate(Vector3.up*4);
    }

    void OnTriggerEnter(Collider info)
    {
        if (info.tag == "Player")
        {
            //加金币  
            SoundSys.Instance.PlaySoundByType(SoundType.EatGold);
            SceneControl.Instance.AddCoin(SceneControl.Instance.CurLevel);
            CreateEffect();
            Destroy(gameObject);
        }
    }

    private void CreateEffect()
    {
        // The effect is placed one local unit above the coin and then detached to world space, so
        // it keeps its position and outlives the coin's Destroy.
        GameObject effectGo = GameObject.Instantiate(RoadMgr.Instance.ef_eatGoldGo, transform);

        effectGo.transform.localEulerAngles = Vector3.zero;

        effectGo.transform.localScale = Vector3.one;

        effectGo.transform.localPosition = Vector3.up;

        effectGo.SetActive(true);

        effectGo.transform.SetParent(null);
    }
}
