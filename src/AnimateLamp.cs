/*
 * Whenever a camera starts to see the object, its x and y scale drop to 0.2 and then tween back to
 * the scale it had at that moment.
 */
using PrimeTween;
using UnityEngine;

public class AnimateLamp : MonoBehaviour
{
    private Vector3 original_scale = new Vector3(1f, 1f, 1f);

    void OnBecameVisible()
    {
        original_scale = transform.localScale;

        Vector3 pre_animation_scale = transform.localScale;
        pre_animation_scale.x = pre_animation_scale.y = 0.2f;
        transform.localScale = pre_animation_scale;

        // Holds the squashed scale for 2.5 s, then tweens back over another 2.5 s.
        Tween.Scale(transform, original_scale, 2.5f, startDelay: 2.5f);
    }
}
