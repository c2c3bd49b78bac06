/*
 * Shifts a UI element opposite to a camera's rotation every frame, clamped to a box around its
 * starting position. Movement pauses while PlayerMovement.playerSmallDebuff is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseMove : MonoBehaviour
{
    [SerializeField]
    private GameObject CameraObject;

    [SerializeField]
    private float xs = 1.0f;
    [SerializeField]
    private float ys = 1.0f;

    private Vector2 Start_pos;
    // Start is called before the first frame update
    void Start()
    {
        Start_pos = GetComponent<RectTransform>().position;     
    }

    // Update is called once per frame
    void Update()
    {   
        if(!PlayerMovement.playerSmallDebuff){
            CameraMovement();
        }
        
    }
    void CameraMovement()
    {
        // Uses raw quaternion components, not angles: a local rotation x of 0.1 moves the element
        // by -0.3 every frame, so steady rotation pushes it to the clamp edge.
        float i_g_x = -CameraObject.transform.localRotation.x * 3;
        float i_g_y = -CameraObject.transform.localRotation.y * 3;
        // The clamp keeps the element within 4*xs horizontally and 4*ys vertically of Start_pos,
        // so with xs at 1 that is ±4 units.
        GetComponent<RectTransform>().position = new Vector2(Mathf.Clamp(GetComponent<RectTransform>().position.x + i_g_x, Start_pos.x - 4 * xs, Start_pos.x + 4 * xs), Mathf.Clamp(GetComponent<RectTransform>().position.y + i_g_y, Start_pos.y - 4 * ys, Start_pos.y + 4 * ys));

    }
}
