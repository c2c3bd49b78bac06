/*
 * Drives HUD hit feedback: wasHit punches the scale of a marker image and fades it with
 * PrimeTween, while wasShot and wasReload fire Animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using PrimeTween;

public class hitmaker : MonoBehaviour
{
    private Animator m_animator;

    [SerializeField]
    private GameObject Hit;

    Tween redMarker_Scale_tween, redMarker_Alpha_tween;

    // Start is called before the first frame update
    void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    public void wasHit()
    {
        // Completing the running punch first returns the marker to its rest scale before a new
        // punch starts. The fade is stopped and the marker made opaque, then it fades to 0 over
        // 0.2 s once the 0.25 s punch is over.
        redMarker_Scale_tween.Complete();
        redMarker_Scale_tween =
            Tween.PunchScale(Hit.transform, strength: new Vector3(0.25f, 0.25f, 0.25f), duration: 0.25f, vibrato: 10);
        redMarker_Alpha_tween.Stop();
        Color Bas = Hit.GetComponent<Image>().color;
        Bas.a = 1f;
        Hit.GetComponent<Image>().color = Bas;
        redMarker_Alpha_tween = Tween.Alpha(Hit.GetComponent<Image>(), 0, 0.2f, startDelay: 0.25f);
    }

    public void wasShot()
    {
        m_animator.SetTrigger("Shot");

    }

    public void wasReload()
    {
        m_animator.SetTrigger("Reload");
    }




}
