using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen-space cursor image. The mouse drives it, or the joystick axes while a controller name is
/// reported.
/// </summary>
public class UICursor : MonoBehaviour
{
    public float sensitivity = 0.2f; //mouse sensivity

    [SerializeField]
    private Sprite defaultCursorSprite;

    [SerializeField]
    private Sprite pressedCursorSprite;

    [SerializeField]
    private Image cursorImage;

    [SerializeField]
    private RectTransform spriteRect;

    [SerializeField]
    private float rotatePower;

    private float cursorRotation = 0.0f;

    private Vector2 cursorPos = Vector2.zero;

    private Transform thisTransform; // Transform of the cursor
    public Vector3 originalPosition;
    private Vector3 startPos; // Position of the mouse
    private bool connected = false;

    public static bool CursorActive = false;

    public void Start()
    {
        // Set value for Transform to optimize
        thisTransform = transform;

        // This start position holds only until the first Update moves the cursor.
        cursorImage.transform.position = originalPosition;
    }

    public void Update()
    {
        // Input from joystick 
        JoystickPlugCheck();

        ProcessJoystickClick();
        ProcessMouseMove();
        ProcessMouseDown();
        ProcessMouseUp();
    }

    private void JoystickPlugCheck()
    {
        // Check if joystick is connected
        string[] joystickNames = Input.GetJoystickNames();

        // An empty joystick list leaves connected at its last value.
        if (joystickNames.Length == 0) return;

        // Checking for joystick controlles
        for (int nameID = 0; nameID < joystickNames.Length; nameID++)
        {
            // Unplugged controllers stay in the list as empty names. The last entry decides
            // connected.
            if (!string.IsNullOrEmpty(joystickNames[nameID]))
            {
                connected = true;

                // Print into a log id and name of the joystick
                Debug.Log("Controller " + nameID + " is connected using: " + joystickNames[nameID]);
            }
            else
            {
                // Print into a log if joystick is disconnected
                connected = false;
                Debug.Log("Controller: " + nameID + " is disconnected.");
            }
        }
    }

    // Functions for processing mouse click and joystick click
    private void ProcessMouseMove()
    {


        // Calculate cursor position
        if (connected)
        {
            // Joystick mode adds sensitivity pixels per frame at full tilt, with no frame-time
            // scaling.
            cursorPos.x += Input.GetAxisRaw("Horizontal") * sensitivity;
            cursorPos.y += Input.GetAxisRaw("Vertical") * sensitivity;
        }
        else
        {
            // Mouse mode follows Input.mousePosition directly and drops any joystick offset.
            cursorPos = Input.mousePosition;
        }

        // Move cursor
        cursorImage.transform.position = cursorPos;

        // calculate cursor sprite rotation from mouse velocity
        float rotation = (connected ? Input.GetAxisRaw("Horizontal") : Input.GetAxis("Mouse X")) * rotatePower - cursorRotation;
        // Rotation eases toward input × rotatePower, closing unscaledDeltaTime × 30 of the gap
        // each frame; at 60 fps that is half the gap.
        rotation *= Time.unscaledDeltaTime * 30.0f;
        cursorRotation += rotation;

        spriteRect.transform.eulerAngles = new Vector3(0, 0, cursorRotation);
    }

    private void ProcessJoystickClick()
    {
        if (connected && CursorActive)
        {
            Input.GetKeyDown(KeyCode.JoystickButton1);
        }
    }

    private void ProcessMouseDown()
    {
        if (!Input.GetMouseButtonDown(0)) return;

        // Only mouse button 0 swaps the cursor sprite.
        cursorImage.sprite = pressedCursorSprite;
    }

    private void ProcessMouseUp()
    {
        if (!Input.GetMouseButtonUp(0)) return;

        cursorImage.sprite = defaultCursorSprite;
    }

}
