/*
 * Sways a held object, such as a weapon model, away from its rest pose: DelayCam pushes it against
 * mouse motion and dirMovement pushes it against the movement keys. Each offset is clamped, added
 * to the local position saved in Start, and eased toward with a lerp every frame. DelayCam runs
 * first, so dirMovement then eases again from wherever that step left the object.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float amount = 0.02f;
    public float maxAmount = 0.03f;
    /// <summary>
    /// Has no default, so at 0 both clamps below force the key sway to zero.
    /// </summary>
    public float maxHandAmount;
    public float smooth = 3f;//higher number = faster follow
    Vector3 def;
    float up, down, left, right, xinput, yinput;
    void Start()
    {
        def = transform.localPosition;
    }

    void Update()
    {
        DelayCam();
        dirMovement();
    }

    void dirMovement()
    {
        up = Input.GetKey(KeybindManager.Instance.Keybinds["UP"]) ? 1 : 0;
        down = Input.GetKey(KeybindManager.Instance.Keybinds["DOWN"]) ? -1 : 0;
        left = Input.GetKey(KeybindManager.Instance.Keybinds["LEFT"]) ? -1 : 0;
        right = Input.GetKey(KeybindManager.Instance.Keybinds["RIGHT"]) ? 1 : 0;

        // Opposite keys cancel, so holding LEFT and RIGHT together gives 0.
        xinput = left + right;
        yinput = up + down;


        float factorPosX = -xinput * amount;
        float factorPosY = -yinput * amount;

        // With amount 0.02 and UP held, factorPosY is -0.02; if maxHandAmount is 0.01 it is cut to
        // -0.01.
        if (factorPosX > maxHandAmount)
        {
            factorPosX = maxHandAmount; //<- instead of factor
        }
        if (factorPosX < -maxHandAmount)
        {
            factorPosX = -maxHandAmount;
        }
        if (factorPosY > maxHandAmount)
        {
            factorPosY = maxHandAmount; //<- instead of factor
        }
        if (factorPosY < -maxHandAmount)
        {
            factorPosY = -maxHandAmount;
        }

        // Forward and back keys move the object along local z, not y, so it drifts toward or away
        // from the view.
        Vector3 finalPos = new Vector3(def.x + factorPosX, def.y, def.z + factorPosY);
        // Sideways input also tilts the object about z, for example -0.02 times 50 gives a -1
        // degree roll.
        Quaternion finalRot = Quaternion.Euler(0, 0, factorPosX * 50);

        // With smooth 3 at 60 fps, each frame covers about 5 percent of the remaining distance.
        transform.localPosition = Vector3.Lerp(transform.localPosition, finalPos, Time.deltaTime * smooth);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, finalRot, Time.deltaTime * smooth);
    }

    void DelayCam()
    {
        float factorPosX = -Input.GetAxis("Mouse X") * amount;
        float factorPosY = -Input.GetAxis("Mouse Y") * amount;

        if (factorPosX > maxAmount)
        {
            factorPosX = maxAmount; //<- instead of factor
        }
        if (factorPosX < -maxAmount)
        {
            factorPosX = -maxAmount;
        }
        if (factorPosY > maxAmount)
        {
            factorPosY = maxAmount; //<- instead of factor
        }
        if (factorPosY < -maxAmount)
        {
            factorPosY = -maxAmount;
        }

        // Mouse sway uses x and y and keeps the rest depth.
        Vector3 finalPos = new Vector3(def.x + factorPosX, def.y + factorPosY, def.z);

        transform.localPosition = Vector3.Lerp(transform.localPosition, finalPos, Time.deltaTime * smooth);
    }
}
