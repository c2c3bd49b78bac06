/*
 * Gives the rest of the game one shared first-person camera, found lazily and cached in a static
 * field. The static helpers return its axes or transform, or fixed world axes or null when none
 * exists. OnWeaponChange replays a local-position tween each time it is called. Every frame the
 * camera's field of view eases up toward the world camera's and snaps down to it at once.
 */
using UnityEngine;
using PrimeTween;

public class FPSViewCamera : MonoBehaviour
{
    private static FPSViewCamera _instance;

    private Tween weaponChangeTween;
    public TweenSettings<Vector3> tweenSettings;

    public Camera worldCamera;

    private Camera fpsCamera;
    private float _fovCurrentVelocity;

    public static FPSViewCamera Singleton()
    {
        if (!_instance)
            _instance = FindObjectOfType<FPSViewCamera>(true);

        return _instance;
    }

    public static Vector3 GetForwardDirection()
    {
        if (!Singleton())
            return new Vector3(0, 0, 1);

        return Singleton().transform.forward;
    }

    public static Vector3 GetRightDirection()
    {
        if (!Singleton())
            return new Vector3(1, 0, 0);

        return Singleton().transform.right;
    }

    public static Vector3 GetUpDirection()
    {
        if (!Singleton())
            return new Vector3(0, 1, 0);

        return Singleton().transform.up;
    }

    public static void OnWeaponChange()
    {
        if (!Singleton())
            return;

        Singleton()._OnWeaponChange();
    }

    public static Transform GetTransform()
    {
        if (!Singleton())
            return null;

        return Singleton().transform;
    }

    private void _OnWeaponChange()
    {
        // Stops the running tween first, so a quick second weapon change restarts the motion
        // instead of letting two position tweens run at once.
        weaponChangeTween.Stop();
        weaponChangeTween = Tween.LocalPosition(transform, tweenSettings);
    }

    void Awake()
    {
        fpsCamera = GetComponent<Camera>();
    }

    void Start()
    {
        // Starts almost closed so that Update widens it toward the world camera's value. For
        // example, with a world FOV of 60 it climbs from 1 over roughly 1.25 s.
        fpsCamera.fieldOfView = 1;
    }

    void Update()
    {
        if (worldCamera.fieldOfView > fpsCamera.fieldOfView)
        {
            //smoothly blend camera fov
            fpsCamera.fieldOfView = Mathf.SmoothDamp(fpsCamera.fieldOfView, worldCamera.fieldOfView, ref _fovCurrentVelocity, 1.25f);
        }
        else
        {
            // Clears the damping velocity, so the next blend starts from rest.
            _fovCurrentVelocity = 0;
            fpsCamera.fieldOfView = worldCamera.fieldOfView;
        }
    }
}
