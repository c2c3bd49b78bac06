/*
 * Makes a UI element grow while the pointer is over it and shrink back when the pointer leaves. It
 * plays a sound on hover and on button click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnPointerUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool animate_scale = true;
    float scale_mult = 1.25f;

    Vector3 original_scale = new Vector3(1f, 1f, 1f);

    Transform thisTransform;
    bool isPointerHovering;

    void Awake()
    {
        thisTransform = transform;
        // Stores the scale set in the editor as the base for both hover targets.
        original_scale = thisTransform.localScale;

        Button button = GetComponent<Button>();

        if (button)
        {
            // Hooks the click sound to the Button, so it plays only when a Button is present.
            button.onClick.AddListener(() => OnPointerClick());
        }
    }

    void Update()
    {
        if (animate_scale == false)
            return;

        // Unscaled time keeps the animation running while the game is paused with timeScale 0.
        float dt = Time.unscaledDeltaTime;

        Vector3 goal_scale = original_scale;

        if (isPointerHovering)
            goal_scale *= scale_mult;

        Vector3 current_scale = thisTransform.localScale;

        // At 8 units per second, going from scale 1 to 1.25 covers about 0.43 in vector length,
        // which takes roughly 0.05 s.
        current_scale = Vector3.MoveTowards(current_scale, goal_scale, dt * 8.0f);

        thisTransform.localScale = current_scale;
    }

    //button press
    public void OnPointerClick()
    {
        SoundManager.PlaySound("type", 1f, true);
    }

    //button hover
    public void OnPointerEnter(PointerEventData eventData)
    {
        SoundManager.PlaySound("type", 1f, true);
        isPointerHovering = true;
    }

    void OnEnable()
    {
        isPointerHovering = false;
        // Resets the hover state and scale so a re-enabled element does not stay enlarged from
        // before.
        thisTransform.localScale = original_scale;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerHovering = false;
    }
}
