/*
 * Spawns a short-lived text popup. Start jitters its position, then ends its life in one of three
 * ways: a punch-scale that shrinks it to nothing, an alpha fade-in and fade-out, or a plain timed
 * Destroy. Update turns the text toward the camera view and, if hasVelocity is set, moves it along
 * a simple gravity arc.
 */
using UnityEngine;
using PrimeTween;
using TMPro;

public class FloatingText : MonoBehaviour
{
    private Vector3 RandomizeIntensity = new Vector3(0.2f, 0.2f, 0f);
    
    public Ease punchEase;
    public bool punchScale = true;
    public Vector3 punchStrength = new Vector3(1f, 1f, 1f);
    public float punchDuration = 0.35f;
    public float punchFrequency = 12f;
    public float destroyTime = 3f;
    public bool lookAtPlayer=true;
    public bool animateAlpha;

    public bool hasVelocity;
    private Vector3 velocity;
    private float GRAVITY_Y = -12f;


    // Start is called before the first frame update
    void Start() {
        // The z range is 0, so the jitter is up to ±0.2 on x and y only; alpha popups add three
        // times more, up to ±0.8 in total.
        transform.localPosition += new Vector3(Random.Range(-RandomizeIntensity.x, RandomizeIntensity.x), Random.Range(-RandomizeIntensity.y, RandomizeIntensity.y), Random.Range(-RandomizeIntensity.z, RandomizeIntensity.z));

        if (animateAlpha) {
            transform.localPosition += 3 * new Vector3(Random.Range(-RandomizeIntensity.x, RandomizeIntensity.x), Random.Range(-RandomizeIntensity.y, RandomizeIntensity.y), Random.Range(-RandomizeIntensity.z, RandomizeIntensity.z));
        }
        if (punchScale) {
            // After the punch, a 0.2 s scale to zero runs, and its completion destroys the object.
            var tween = Tween.PunchScale(transform, punchStrength, punchDuration, punchFrequency, true, punchEase);
            tween.Chain(Tween.Scale(transform, new Vector3(0f, 0f, 0f), 0.2f).OnComplete(() => Destroy(gameObject)));
        }
        else if (animateAlpha) {
            TextMeshPro tmpro = GetComponentInChildren<TextMeshPro>();
            if (tmpro) {
                // Fades in over 0.1 s, waits 0.33 s, then fades out over 1.2 to 1.35 s before
                // destroying the object.
                var tween = Tween.Alpha(tmpro, 0, 1, 0.1f);
                tween.Chain(Tween.Alpha(tmpro, 1, 0, Random.Range(1.2f, 1.35f), startDelay: 0.33f).OnComplete(() => Destroy(gameObject)));
            }
        }
        else {
            Destroy(gameObject, destroyTime);
        }

        if (hasVelocity) {
            // The initial upward speed is 6 scaled by 0.8 to 1.1, so 4.8 to 6.6 units per second,
            // with up to ±0.25 of sideways drift along the camera's right.
            velocity.y = -GRAVITY_Y * 0.5f * Random.Range(0.8f, 1.1f);
            velocity += Random.Range(-0.25f, 0.25f) * FPSViewCamera.GetRightDirection();
        }
    }

    // Update is called once per frame
    void Update() {
        if (lookAtPlayer) {
            transform.forward = -FPSViewCamera.GetForwardDirection();
        }

        if (hasVelocity) {
            // Translate moves along the object's own axes, which lookAtPlayer reorients each
            // frame. Gravity lowers the vertical speed by 12 units per second.
            transform.Translate(velocity * Time.deltaTime);
            velocity.y += GRAVITY_Y * Time.deltaTime;
        }
    }
}
