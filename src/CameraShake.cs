using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [SerializeField] private float duration;//Time the Camera Shake effect will last
    [SerializeField] private float slowDownAmount;//The amount the effect will slow down over time
    public float HITMULT2 = 1;
    public static bool shouldShake = false;//Will the Camera Shake?
    public float power;//Force of the Camera Shake effect
    [SerializeField] private Transform camera;
    [SerializeField] Camera m_MainCamera;//Applies Camera settings

    public static float hitmult = 1;
    bool scoping;
    bool onetime; 
    [SerializeField] GameObject zoom_int;

    Vector3 startPosition;//Vector3 that is used to revert the camera back to original position
    float initialDuration;//A float to assist term "duration"
    float fovadjust;
    void Start()
    {
        camera = Camera.main.transform;
        startPosition = camera.localPosition;
        initialDuration = duration;
        fovadjust = 0f;
    }

    void Update()
    {
        // The inspector value is copied into the static every frame, so any value another script
        // writes to hitmult is replaced.
        hitmult = HITMULT2;

        Shake();
    }

    void FixedUpdate()
    {
        // Zoom steps run per physics tick, not per rendered frame.
        Scoping();
    }

    void Shake()
    {
        if (shouldShake == true)
        {
            if (duration > 0)
            {
                // The offset radius is power * hitmult. With power 0.2 and hitmult 1, the camera
                // moves up to 0.2 units from its rest position.
                camera.localPosition = startPosition + Random.insideUnitSphere * power * hitmult;//The camera is made to shake by offsetting it to a random point around its start position.

                // With slowDownAmount 1 the shake lasts duration seconds; with 2 it lasts half as
                // long.
                duration -= Time.deltaTime * slowDownAmount;//Every frame the duration is decresed by the deltaTime (i.e. the time in seconds it took to complete the last frame)
            }//This if statement needed to stop the camera shake before the end of the duration
            else
            {
                shouldShake = false;
                // Duration is restored so the next time shouldShake is set, a full-length shake
                // plays.
                duration = initialDuration;//reverts duration to original value

                camera.localPosition = startPosition;//Revert camera back to original position
            }

        }
    }

    private void Scoping()
    {
        scoping = Input.GetKey(KeybindManager.Instance.Keybinds["SCOPE"]);

        // Zooming in takes 10 degrees per tick, up to 30 in total. Zooming out returns 3 per tick,
        // so undoing 30 degrees takes 10 ticks.
        if (scoping == true && fovadjust < 30)
        {
            // onetime limits the overlay and sound to once per press.
            if (onetime == false)
            {
                zoom_int.SetActive(true);
                SoundManager.PlaySound("z_in", 1, true);
                onetime = true;
            }


            m_MainCamera.fieldOfView -= 10;
            fovadjust += 10;
        }

        else if (scoping == false && fovadjust != 0)
        {
            if(onetime == true)
            {
                zoom_int.SetActive(false);
                onetime = false;
            }

            m_MainCamera.fieldOfView += 3;
            fovadjust -= 3;
            if (fovadjust < 0)
            {
                m_MainCamera.fieldOfView += fovadjust;
                fovadjust = 0;
            }
        }
    }
}
