using UnityEngine;
using UnityEngine.UI;

public class DieTime : MonoBehaviour
{
    [Header("销毁时间")]
    public float totalTimer = 1f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The time counts scaled time, so the object does not age while timeScale is 0.
        totalTimer -= Time.deltaTime;
        if (totalTimer <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
