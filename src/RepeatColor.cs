using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the target text's color onto this text every frame while a target is assigned.
/// </summary>
public class RepeatColor : MonoBehaviour
{
    private TextMeshProUGUI own_tmp;
    public TextMeshProUGUI target_tmp;

    void Awake()
    {
        own_tmp = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        if (target_tmp)
        {
            own_tmp.color = target_tmp.color;
        }
    }
}
