using PrimeTween;
using TMPro;
using UnityEngine;

public class MovementHolder : MonoBehaviour
{
    float xinput, yinput;
    private bool jumping, sliding, scoping;

    [SerializeField]
    private Animator m_animator;
    public bool Left; // this feature added to Swap animator when wallrunning

    [SerializeField]
    private PlayerMovement player;

    // Update is called once per frame
    private void Update()
    {
        InputManager();
        
    }
    
    void MyInput() // Checks what buttons are pressed
    {
        xinput = Input.GetAxisRaw("Horizontal");
        yinput = Input.GetAxisRaw("Vertical");

        jumping = Input.GetButton("Jump");

        sliding = Input.GetKey(KeyCode.LeftControl);
    }

    void InputManager() // Depends on that we pressed 
    {
        MyInput();
        if(sliding && !jumping && !player.inStump && player.crouching) // We play a slide animation
        {
            m_animator.Play("Slide");
        }
        if (!jumping && player.stumping)
        {
            m_animator.Play("Stumping");
        }
        if(jumping) // We play a jumping animation
        {
            m_animator.Play("Jump");
        }
        if (!sliding && !jumping && !scoping && !player.inStump) // We make our player still
        {
            if (xinput > 0.9) // we pressed D or move Mouse right 
            {
                if (!Left)
                {
                    m_animator.SetTrigger("Right");
                    m_animator.ResetTrigger("Stay");
                }
                else
                {
                    m_animator.ResetTrigger("Stay");
                    m_animator.SetTrigger("Left");
                }
            }
            else if (xinput < -0.9) // we pressed A or move Mouse left
            {
                if (!Left)
                {
                    m_animator.ResetTrigger("Stay");
                    m_animator.SetTrigger("Left");
                }
                else
                {
                    m_animator.ResetTrigger("Stay");
                    m_animator.SetTrigger("Right");
                }
            }
            else if(xinput == 0) // We are release all buttons and making him idle
            {
                m_animator.ResetTrigger("Right");
                m_animator.ResetTrigger("Left");
                m_animator.SetTrigger("Stay");
            }
        }
    }
}
