/*
 * Pulses text between white and green and shrinks it to 80% scale in the same rhythm, keeping the
 * text's own alpha.
 */
using UnityEngine;

using TMPro;

public class TMP_ColorAnimation : MonoBehaviour
{
    private Color startColor = Color.white;

    [SerializeField]
    private float duration = 1.0f;

    public bool animateScale = true;

    TextMeshProUGUI textComponent;

    Vector3 original_scale;
    Vector3 smaller_scale;

    void Start()
    {
        textComponent = GetComponent<TextMeshProUGUI>();
        original_scale = transform.localScale;
        smaller_scale = original_scale*0.8f;
    }

    void Update()
    {
        // Phase swings between 0 and 1 with a period of about 0.9 s (2π/7). At phase 1 the text is
        // fully green and at its smallest scale.
        float phase = 0.5f + 0.5f*Mathf.Cos(7f * Time.time);

        if (textComponent)
        {
            float alpha = textComponent.color.a;
            Color new_color = Color.Lerp(startColor, Color.green, phase);
            // Keeps the current alpha, so fades applied elsewhere are not overwritten.
            new_color.a = alpha;
            textComponent.color = new_color;
        }
        
        if (animateScale)
        {
            Vector3 new_scale = Vector3.Lerp(original_scale, smaller_scale, phase);
            transform.localScale = new_scale;
        }
    }
}
