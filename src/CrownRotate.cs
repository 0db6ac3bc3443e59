using UnityEngine;

public class CrownRotate : MonoBehaviour
{
    [Header("每秒旋转")] public int rotateSpeed = 360;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // rotateSpeed is in degrees per second, scaled by deltaTime.
        transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
    }
}
