/*
 * Rotates an enemy shield and counts down its hp, which is lowered from outside through hplose.
 * Update checks the hp each frame. Once it reaches zero, explode spawns a single short-lived
 * explosion and destroys the shield object.
 */
using UnityEngine;

public class EnemShield : MonoBehaviour
{
    [SerializeField] private int hp;
    [SerializeField] private float _rotationSpeed;
    [SerializeField] private float aftertime;
    [SerializeField] private GameObject collisionExplosion;
    [SerializeField] private GameObject explosionPoint;
    [SerializeField] private GameObject enemyShield;
    private bool oneshot = true;

    void Start()
    {
        if (EnemyController.hpboostenemy)
        {
            // Integer division: an hp of 5 becomes 7.
            hp += hp / 2;
        }
    }
    
    void Update()
    {
        transform.Rotate (0,0,_rotationSpeed * Time.deltaTime);
        if (hp <= 0)
        {
            explode();
        }
    }    
    public void hplose(int hplosing)
    {
        if (hp > 0)
        {
            SoundManager.PlaySound("Hit");
            hp -= hplosing;
        }
    }
    
    
    private void explode()
    {
        // Update keeps calling explode on every frame while hp is at or below zero. The oneshot
        // flag makes the explosion and the delayed call happen only on the first of those calls.
        if (oneshot)
        {
            oneshot = false;
            GameObject explosion = Instantiate(collisionExplosion, explosionPoint.transform.position, transform.rotation);
            // The explosion effect is removed after 2 seconds.
            Destroy(explosion, 2f);
            Invoke("InstantiateDestroy", aftertime);
            
        }
        Destroy(enemyShield);
    }
}
