/*
 * A trigger zone that gives the player a speed buff while a Player-tagged collider is inside it,
 * and restores the normal state on exit.
 */
using UnityEngine;

public class AddSpeedTrigger : MonoBehaviour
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
            Player.Instance.AddSpeedBuff();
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
