using UnityEngine;

/// <summary>
/// Moves this transform by joystick axes in world units. The position is clamped to x in [-1,1] and
/// y in [-2,2].
/// </summary>
public class JoystickToMouse : MonoBehaviour
{
    public float sensitivity = 0.2f; // Чувствительность мыши
    public Vector3 originalPosition;
    private Vector3 startPos; // Начальная позиция мыши

    private Transform thisTransform; // Transform текущего курсора

    void Start()
    {
        thisTransform = transform; // Присваеваем значение переменной для оптимизации
        transform.position = originalPosition;
        startPos = originalPosition;
    }

    void Update()
    {
        CheckJoystick();
        joystickMouse();
    }


    private void CheckJoystick()
    {
        // Если есть подключенный джойстик, пишем об этом в лог
        if (Input.GetJoystickNames().Length != 0)
        {
            Debug.Log("Connected");

        }
    }

    private void joystickMouse()
    {
        // Вычисляем позицию курсора
        Vector3 vel = Vector3.zero * sensitivity; // Начальная скорость

        // The step per frame is axis × 0.1 × sensitivity, so full tilt at 0.2 moves 0.02 units per
        // frame, independent of frame time.
        vel.x = Input.GetAxisRaw("Horizontal") * 0.1f;
        vel.y = Input.GetAxisRaw("Vertical") * 0.1f;

        thisTransform.position = startPos + vel * sensitivity; // Конечная позиция курсоpa

        transform.position = new Vector3(
        Mathf.Clamp(transform.position.x, -1f, 1f),
        Mathf.Clamp(transform.position.y, -2f, 2f),
        transform.position.z);

        // тут пишем что устанавливать как новое начало
        startPos = thisTransform.position;

        // Если нажата кнопка A, пишем нажатие в лог
        if (Input.GetButtonDown("Button A"))
        {
            Input.GetMouseButtonDown(0);
            Debug.Log("Mouse Click !");
        }

    }
}
