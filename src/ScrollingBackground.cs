/*
 * Scrolls the main texture of a material by adding direction times speed on each frame. This
 * happens only while the EnScroll player setting is 1, and GetInt gives 0 when that key has never
 * been set. For example, with direction (1,0) and speed 1, the offset grows by 1 along X each
 * second.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public Vector2 direction = new Vector2(1, 0);
    public float speed = 1;
    public Material scrollableMaterial;
    private Vector2 currentOffset;
    public bool EnScrolling = false;

    void Start()
    {
        currentOffset = scrollableMaterial.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("EnScroll") == 1)
        {
            currentOffset += direction * speed * Time.deltaTime;
            scrollableMaterial.SetTextureOffset("_MainTex", currentOffset);
        }
    }
}
