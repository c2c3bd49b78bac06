/*
 * Shows a slider's value, followed by a space, in the Text component on the same object: Start
 * writes the initial value, and textUpdate rewrites it with each value it is given.
 */
using UnityEngine;

using UnityEngine.UI;

public class SliderValue : MonoBehaviour
{
    private Text percentageText;
    [SerializeField]
    private Slider mainSlider;
    [SerializeField]
    private bool perc;
    // Start is called before the first frame update
    void Start()
    {
        percentageText = GetComponent<Text>();
        percentageText.text = mainSlider.value + " ";
    }
    public void textUpdate(float value)
    {
        if (percentageText != null)
        {
            percentageText.text = value + " ";
        }
    }
}
