/*
 * A trigger zone that slows the player while a Player-tagged collider is inside it, and restores
 * the normal state on exit.
 */
using UnityEngine;

public class CutSpeedTrigger : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

    private void OnTriggerEnter(Collider info)
    {
        if (info.tag == "Player")
        {
            Player.Instance.CutSpeedBuff();
        }
    }

    private void OnTriggerExit(Collider info)
    {
        if (info.tag == "Player")
        {
            Player.Instance.NormalState();
        }
    }
}
