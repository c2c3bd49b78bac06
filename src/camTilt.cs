using UnityEngine;

public class camTilt : MonoBehaviour
{
    public float _tiltAmount = 5f;
    public KeyCode _leftBtn = KeyCode.A;
    public KeyCode _rightBtn = KeyCode.D;

    void Update()
    {
        //if left button is pushed, tilt camera to left
        if (Input.GetKeyDown(_leftBtn))
            transform.Rotate(0f, 0f, _tiltAmount);
        else if (Input.GetKeyUp(_leftBtn)) //if stopped pushing button, set camera back to natural state
            transform.Rotate(0f, 0f, -_tiltAmount);

        //if right button is pushed, tilt camera to right
        if (Input.GetKeyDown(_rightBtn))
            transform.Rotate(0f, 0f, -_tiltAmount);
        else if (Input.GetKeyUp(_rightBtn)) //if stopped pushing button, set camera back to natural state
            transform.Rotate(0f, 0f, _tiltAmount);
    }
}
