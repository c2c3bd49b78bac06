/*
 * Removes its object after destroyTime seconds, or as soon as player health reaches 0 or below.
 */
using UnityEngine;

public class DestructionClean : MonoBehaviour
{
    [SerializeField] private int destroyTime;
    
    void Start()
    {
        Destroy(gameObject, destroyTime);
    }

    void Update()
    {
        if(PlayerHealth.Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
