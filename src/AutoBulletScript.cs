/*
 * On its first frame the bullet looks for a collider tagged Enemy within maxBulletRadius, then
 * flies toward it every frame, or destroys itself at once if none is found.
 */
using UnityEngine;

public class AutoBulletScript : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField] private float speed;
    private void Start()
    {
        ExplosionDamage(maxBulletRadius);
    }

    // Update is called once per frame
    Vector3 enemyPos;
    public float maxBulletRadius;
    private bool foundEnemy;
    private void Update()
    {
        // enemyPos is set once, in Start, so the bullet never follows an enemy that moves later;
        // speed is a step per frame, not scaled by deltaTime.
        transform.position = Vector3.MoveTowards(transform.position, enemyPos, speed);
    }

    void ExplosionDamage(float radius)
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.tag == "Enemy")
            {
                Debug.Log("Got Enemy");
                enemyPos = hitCollider.transform.position + new Vector3(0, 1, 0);
                foundEnemy = true;
                break;
            }
        }
        if (!foundEnemy)
        {
            Debug.Log("AutoExplode");
            Destroy(gameObject);
        }
    }

}
