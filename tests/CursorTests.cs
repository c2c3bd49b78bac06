/*
 * Drives the cursor and hover components through EngineHost. Each test resets the engine and
 * builds bare GameObjects, filling component fields through chained Set calls keyed by name. It
 * then feeds mouse, axis, joystick or pointer input, advances frames or seconds, and asserts on
 * positions, sprites, cursor textures, scales and sound. Several tests write statics such as
 * Time.timeScale or PlayerMovement.playerSmallDebuff, which keep their values from one test to the
 * next.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CursorTests
{
    /// <summary>
    /// Compares by distance with a 0.01 tolerance rather than by exact equality, and names both
    /// vectors in the failure message.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, $"{want} vs {got}"); }

    /// <summary>
    /// Resets the engine before building anything, so every test that starts here gets a fresh
    /// scene. The returned Image is what should follow the mouse, and the RectTransform is the part
    /// that should lean; rotatePower is 10 for the lean figures asserted below.
    /// </summary>
    static (Image, RectTransform) UiCursor(Sprite up, Sprite down)
    {
        EngineHost.Reset();
        var image = new GameObject("Cursor").AddComponent<Image>();
        var lean = new GameObject("Sprite").AddComponent<RectTransform>();
        new GameObject("UI").AddComponent<UICursor>().Set("defaultCursorSprite", up).Set("pressedCursorSprite", down)
            .Set("cursorImage", image).Set("spriteRect", lean).Set("rotatePower", 10f);
        return (image, lean);
    }

    [Fact]
    public void CursorFollowsMouseSwapsImagesOnClickAndLeans()
    {
        Sprite up = new Sprite(), down = new Sprite();
        var (image, lean) = UiCursor(up, down);
        Texture2D def = new Texture2D(8, 8), click = new Texture2D(8, 8);
        var os = new GameObject("Os").AddComponent<CursorController>();
        os.def = def;
        os.click = click;
        var dot = new GameObject("Dot").AddComponent<RectTransform>();
        dot.gameObject.AddComponent<MouseMoveActive>();

        // One step with the cursor at (384, 216), Mouse X at 1 and the left button held should put
        // the image on the mouse and show the pressed sprite and click texture. It should also
        // lean the sprite 5 degrees.
        EngineHost.MoveMouse(new Vector3(384, 216, 0));
        EngineHost.SetAxis("Mouse X", 1);
        EngineHost.Hold(KeyCode.Mouse0);
        EngineHost.Step();
        Near(new Vector3(384, 216, 0), image.transform.position);
        Near(new Vector3(1, 1, 0), dot.position);
        Assert.Same(down, image.sprite);
        Assert.Same(click, EngineHost.CursorTexture);
        Assert.Equal(5f, lean.eulerAngles.z, 2);

        // With Mouse X still at 1 the lean keeps growing after release, from 5 to 7.5 degrees,
        // while the sprite and texture swap back.
        EngineHost.Release(KeyCode.Mouse0);
        EngineHost.Step();
        Assert.Same(up, image.sprite);
        Assert.Same(def, EngineHost.CursorTexture);
        Assert.Equal(7.5f, lean.eulerAngles.z, 2);
    }

    [Fact]
    public void StickMovesTheCursorsWhileAPadIsPluggedIn()
    {
        var (image, _) = UiCursor(null, null);
        var world = new GameObject("Pointer").AddComponent<JoystickToMouse>();
        // A non-empty joystick name counts as a plugged-in pad. The stick then moves the UI
        // cursor, reaching (2, -1) after ten frames, and the world pointer at a tenth of that,
        // reaching (0.2, -0.1).
        EngineHost.SetJoysticks("Pad");
        EngineHost.MoveMouse(new Vector3(500, 500, 0));
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.SetAxis("Vertical", -0.5f);
        EngineHost.Frames(10);
        Near(new Vector3(2, -1, 0), image.transform.position);
        Near(new Vector3(0.2f, -0.1f, 0), world.transform.position);

        // After 100 more frames the world pointer sits at (1, -1.1). One frame of reversed
        // horizontal input moves it back by only 0.02 in x and a further 0.01 down in y.
        EngineHost.Frames(100);
        Near(new Vector3(1, -1.1f, 0), world.transform.position);
        EngineHost.SetAxis("Horizontal", -1);
        EngineHost.Step();
        Near(new Vector3(0.98f, -1.11f, 0), world.transform.position);

        // The empty joystick name unplugs the pad, and the UI cursor should snap back to the real
        // mouse position set earlier.
        EngineHost.SetJoysticks("");
        EngineHost.Step();
        Near(new Vector3(500, 500, 0), image.transform.position);
    }

    [Fact]
    public void HoverGrowsWithSoundWhilePausedAndEnablingAgainResetsIt()
    {
        EngineHost.Reset();
        var sound = new GameObject("Sound").AddComponent<SoundManager>();
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        var go = new GameObject("Play");
        go.transform.localScale = new Vector3(2, 2, 2);
        var button = go.AddComponent<Button>();
        IPointerEnterHandler enter = go.AddComponent<OnPointerUI>();
        // A time scale of 0 pauses the game, so the hover growth and shrink checked below must run
        // on unscaled time.
        Time.timeScale = 0;

        enter.OnPointerEnter(new PointerEventData(null));
        Assert.True(sound.audioSrc_pool[0].isPlaying);
        EngineHost.Seconds(0.5f);
        // Half a second of hover grows the scale by a quarter, from 2 to 2.5. After exit, 0.6
        // seconds is enough to return it to 2 and stop the hover sound.
        Near(new Vector3(2.5f, 2.5f, 2.5f), go.transform.localScale);
        ((IPointerExitHandler)enter).OnPointerExit(new PointerEventData(null));
        EngineHost.Seconds(0.6f);
        Near(new Vector3(2, 2, 2), go.transform.localScale);
        Assert.False(sound.audioSrc_pool[0].isPlaying);

        button.onClick.Invoke();
        Assert.True(sound.audioSrc_pool[0].isPlaying);

        // The object is switched off and on again mid-hover. Five frames later the scale must be
        // back at its starting 2, not still grown.
        enter.OnPointerEnter(new PointerEventData(null));
        EngineHost.Step();
        go.SetActive(false);
        go.SetActive(true);
        EngineHost.Frames(5);
        Near(new Vector3(2, 2, 2), go.transform.localScale);
    }

    [Fact]
    public void HudSwaysAgainstTheCameraWithinItsRangeUnlessShrunk()
    {
        EngineHost.Reset();
        // The shrink flag is static and kept across tests, so it is cleared first and cleared
        // again at the end.
        PlayerMovement.playerSmallDebuff = false;
        var cam = new GameObject("Camera");
        cam.transform.localRotation = Quaternion.Euler(20, 0, 0);
        var hud = new GameObject("Hud").AddComponent<RectTransform>();
        hud.position = new Vector3(100, 50, 0);
        hud.gameObject.AddComponent<MouseMove>().Set("CameraObject", cam);

        // With the camera pitched 20 degrees, the HUD moves left from x 100 only slightly in the
        // first step, then settles at x 96 within ten more frames.
        EngineHost.Step();
        Assert.True(hud.position.x < 100 && hud.position.x > 99);
        EngineHost.Frames(10);
        Near(new Vector3(96, 50, 0), hud.position);

        // While the shrink flag is set, the opposite camera pitch must leave the HUD where it was.
        PlayerMovement.playerSmallDebuff = true;
        cam.transform.localRotation = Quaternion.Euler(-20, 0, 0);
        EngineHost.Frames(5);
        Near(new Vector3(96, 50, 0), hud.position);
        PlayerMovement.playerSmallDebuff = false;
    }
}
