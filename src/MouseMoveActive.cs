/*
 * Each frame places a UI element at the mouse position scaled to 0–5 on both axes, so the screen
 * centre gives (2.5, 2.5).
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseMoveActive : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        float m_pos_x = Input.mousePosition.x;
        float m_pos_y = Input.mousePosition.y;
        GetComponent<RectTransform>().position = new Vector2(m_pos_x / Screen.width *5, m_pos_y/Screen.height * 5);

    }
}
