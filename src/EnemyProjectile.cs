using UnityEngine;

// A turret's shot: flies at a point or straight ahead, hits the player like a melee hit, and once
// deflected by a shot flies back and hurts no one. ObjectPooler may reuse it.
public class EnemyProjectile : MonoBehaviour, IPooledObject
{
    [SerializeField] private float speed;
    [SerializeField] private int damage;

    public static bool giantProjectiles;

    private Vector3 direction;
    private bool deflected;

    void Start()
    {
        if (giantProjectiles)
        {
            transform.localScale *= 2f;
        }
    }

    public void OnObjectSpawn()
    {
        deflected = false;
    }

    public void setTarget(Vector3 target)
    {
        direction = (target - transform.position).normalized;
    }

    public void setPoint()
    {
        direction = transform.forward;
    }

    public void Deflect()
    {
        direction = -direction;
        deflected = true;
    }

    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Player" && !deflected)
        {
            MeleeAttack.HitPlayer(damage);
            gameObject.SetActive(false);
        }
    }
}
