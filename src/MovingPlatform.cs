/*
 * Slides the platform back and forth along world z, centred on where it started.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public int hight = 10;
    private float zCenter;
    public float speed;

    void Start()
    {
        zCenter = transform.position.z;
    }
    void Update()
    {
        // PingPong runs from 0 to hight and back. Subtracting half gives, for hight 10, a range
        // from zCenter-5 to zCenter+5.
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y,
            zCenter + Mathf.PingPong(Time.time * speed, hight) - hight / 2f);
    }
}
