using UnityEngine;

public class Cooldown : MonoBehaviour
{
    Animator m_animator;

    public Animator m_dash;

    // Start is called before the first frame update
    void Start()
    {
        m_animator = GetComponent<Animator>();
        
    }

    // Update is called once per frame
    public GameObject dash;
    void Update()
    {
        if(Kick.cankick == false)
        {
            // The trigger is set on every frame while cankick is false, not only when it changes.
            m_animator.SetTrigger("Cooldown");
        }

        if(PlayerMovement.DashReset == false)
        {
            // The dash indicator is shown only while the dash has not reset.
            dash.SetActive(true);
            m_dash.SetTrigger("Cooldown");
        }
        else
        {
            dash.SetActive(false);
        }
    }
}
