/*
 * When the static playerExplode flag is set on start, spawns an explosion under this object every
 * 5 seconds; otherwise it disables itself.
 */
using UnityEngine;

public class PlayerExplosion : MonoBehaviour
{
    [SerializeField]
    GameObject collisionExplosion;


    public static bool playerExplode = false;

    private void Start()
    {
        if (playerExplode)
        {
            InvokeRepeating("Explosion", 5f, 5f);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Explosion()
    {
        // The explosion is parented to this transform, so it follows the player.
        Object.Instantiate(collisionExplosion, transform);
    }
}
