/*
 * Drives menu and screen-effect components through EngineHost's simulated clock and checks what
 * they visibly change: rotations, colours, scales, positions and which objects are active. Each
 * test starts with EngineHost.Reset and builds its objects with AddComponent, using the Set helper
 * for private fields. It then advances time with Step, Seconds or Frames and asserts on the
 * results. Static flags such as PixelBoy.pixelCount and HitMarkerMoveScript.jumpingAimDebuff
 * outlive a test, so the tests set them before use.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenEffectTests
{
    /// <summary>
    /// Compares vectors within 0.01, because positions built up from per-frame float steps rarely
    /// match exactly; on failure the message shows both values.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, $"{want} vs {got}"); }

    [Fact]
    public void SpinnersAndCloudsMoveOnGameTimeAndMenuRoundsAlsoWhilePaused()
    {
        EngineHost.Reset();
        var field = new GameObject("Field");
        new GameObject("Spin").AddComponent<ForceFieldSpin>().Set("spins", new[] { field });
        var round = new GameObject("Round").AddComponent<Image>();
        // The null entry in rounds lets the test show that an empty slot does not stop the real
        // image from turning.
        new GameObject("Block").AddComponent<blockImageAnimation>().Set("rounds", new[] { round, null });
        var cloud = new GameObject("Cloud").AddComponent<MovingCloud>().Set("movementSpeed", 3f);
        // Yawing the cloud 90 degrees points its forward along +x, so at movementSpeed 3 one
        // second of game time should leave it at (3, 0, 0).
        cloud.transform.rotation = Quaternion.Euler(0, 90, 0);

        EngineHost.Seconds(1);
        Near(new Vector3(3, 0, 0), cloud.transform.position);
        // The menu round turns 50 degrees about z in one second.
        Assert.Equal(50f, round.transform.eulerAngles.z, 1);
        Quaternion turned = field.transform.rotation;
        Assert.True(Quaternion.Angle(Quaternion.identity, turned) > 45);

        // With timeScale at zero, the cloud and the force field must hold still. The round keeps
        // turning, to 100 degrees, so it does not move by scaled delta time.
        Time.timeScale = 0;
        EngineHost.Seconds(1);
        Near(new Vector3(3, 0, 0), cloud.transform.position);
        Assert.Equal(turned, field.transform.rotation);
        Assert.Equal(100f, round.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void TitleTextPulsesWhiteToGreenKeepingAlphaAndItsEchoCopiesIt()
    {
        EngineHost.Reset();
        var title = new GameObject("Title").AddComponent<TextMeshProUGUI>();
        title.color = new Color(1, 1, 1, 0.5f);
        title.gameObject.AddComponent<TMP_ColorAnimation>();
        var echo = new GameObject("Echo").AddComponent<TextMeshProUGUI>();
        // RepeatColor on the echo copies the colour of target_tmp, which is checked after the
        // second step.
        echo.gameObject.AddComponent<RepeatColor>().target_tmp = title;

        // In steps of pi/7 seconds, the first step leaves white with alpha 0.5 and scale 1. The
        // second gives pure green with the alpha kept and scale 0.8, which pins the pulse's phase
        // at these two points.
        EngineHost.Step(Mathf.PI / 7);
        Assert.Equal(new Color(1, 1, 1, 0.5f), title.color);
        Near(Vector3.one, title.transform.localScale);
        EngineHost.Step(Mathf.PI / 7);
        Assert.Equal(new Color(0, 1, 0, 0.5f), title.color);
        Assert.Equal(title.color, echo.color);
        Near(Vector3.one * 0.8f, title.transform.localScale);
    }

    [Fact]
    public void PerkDebuffsPixelateTheScreenAndJiggleTheHitMarker()
    {
        EngineHost.Reset();
        // Both statics persist between tests, so they are cleared before the camera and the marker
        // are built.
        PixelBoy.pixelCount = 0;
        HitMarkerMoveScript.jumpingAimDebuff = false;
        var cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        var pixels = cam.AddComponent<PixelBoy>();
        // A start of 450 makes each unit of pixelCount visible: 1 gives 460, and -1 then brings it
        // back to 450.
        pixels.h = 450;
        var marker = new GameObject("Marker").AddComponent<RectTransform>();
        marker.anchoredPosition = new Vector2(10, 20);
        var move = marker.gameObject.AddComponent<HitMarkerMoveScript>();
        move.MinHorizontalPosition = -5;
        move.MaxHorizontalPosition = 5;
        move.HorizontalSpeed = 5;

        PixelBoy.pixelCount = 1;
        EngineHost.Step();
        Assert.Equal(460, pixels.h);
        PixelBoy.pixelCount = -1;
        EngineHost.Step();
        Assert.Equal(450, pixels.h);
        // With pixelCount 0, a height of 250 rises to 300 within one second. The marker stays at
        // its anchored (10, 20) because the jumping debuff is off.
        pixels.h = 250;
        PixelBoy.pixelCount = 0;
        EngineHost.Seconds(1);
        Assert.Equal(300, pixels.h);
        Assert.Equal(new Vector2(10, 20), marker.anchoredPosition);

        // With the debuff on, two seconds must move the marker off (10, 20) by more than 0.1 but
        // by no more than 5 on either axis, matching the horizontal limits of -5 and 5.
        HitMarkerMoveScript.jumpingAimDebuff = true;
        EngineHost.Seconds(2);
        Vector2 moved = marker.anchoredPosition - new Vector2(10, 20);
        Assert.True(moved.magnitude > 0.1f && Mathf.Abs(moved.x) <= 5 && Mathf.Abs(moved.y) <= 5, $"{moved}");
        // Clears the shared debuff flag so that later tests start without it.
        HitMarkerMoveScript.jumpingAimDebuff = false;
    }

    [Fact]
    public void MenuArtShowsOnePieceAtATimeAndRoomsPickAnyMaterial()
    {
        EngineHost.Reset();
        var arts = Enumerable.Range(0, 3).Select(i => new GameObject("Art" + i)).ToArray();
        foreach (var a in arts) a.SetActive(false);
        // With time set to 1, over 1200 steps no more than one art piece may be active at once,
        // and each of the three must show at least once.
        new GameObject("Switch").AddComponent<artSwitch>().Set("arts", arts).time = 1;
        var mats = new[] { new Material((Shader)null), new Material((Shader)null) };
        // Twenty rooms make it very likely that each of the two materials is picked at least once.
        var rooms = Enumerable.Range(0, 20).Select(i => new GameObject("Room").AddComponent<MeshRenderer>()).ToList();
        foreach (var r in rooms) r.gameObject.AddComponent<MenuTexture>().Set("Rooms_Mat", mats);

        var shown = new System.Collections.Generic.HashSet<GameObject>();
        for (int f = 0; f < 1200; f++)
        {
            EngineHost.Step();
            Assert.True(arts.Count(a => a.activeSelf) <= 1);
            shown.UnionWith(arts.Where(a => a.activeSelf));
        }
        Assert.Equal(3, shown.Count);
        Assert.All(mats, m => Assert.Contains(rooms, r => r.sharedMaterial == m));
    }

    [Fact]
    public void LampPopsInWhenFirstSeen()
    {
        EngineHost.Reset();
        var lamp = new GameObject("Lamp");
        // Z stays at 4 throughout. The lamp shrinks x and y to 0.2 on its first frame, holds for
        // 2.4 seconds, is partway grown after 1.3 more, and is back at (2, 3, 4) after a further
        // 1.5.
        lamp.transform.localScale = new Vector3(2, 3, 4);
        lamp.AddComponent<MeshRenderer>();
        lamp.AddComponent<AnimateLamp>();

        EngineHost.Step();
        Near(new Vector3(0.2f, 0.2f, 4), lamp.transform.localScale);
        EngineHost.Seconds(2.4f);
        Near(new Vector3(0.2f, 0.2f, 4), lamp.transform.localScale);
        EngineHost.Seconds(1.3f);
        Assert.InRange(lamp.transform.localScale.y, 0.3f, 2.9f);
        EngineHost.Seconds(1.5f);
        Near(new Vector3(2, 3, 4), lamp.transform.localScale);
    }

    [Fact]
    public void FlycamFliesFastWithShiftSlowWithControlClimbsAndStopsPitchAtStraightUp()
    {
        EngineHost.Reset();
        var cam = new GameObject("Flycam").AddComponent<ExtendedFlycam>();
        // A Vertical axis of 1 moves the camera 10 units a second. Shift and control together give
        // 30 a second (z 10 to 40), and control alone gives 2.5 (40 to 42.5).
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Seconds(1);
        Near(new Vector3(0, 0, 10), cam.transform.position);
        EngineHost.Hold(KeyCode.LeftShift);
        EngineHost.Hold(KeyCode.LeftControl);
        EngineHost.Seconds(1);
        Near(new Vector3(0, 0, 40), cam.transform.position);
        EngineHost.Release(KeyCode.LeftShift);
        EngineHost.Seconds(1);
        Near(new Vector3(0, 0, 42.5f), cam.transform.position);

        EngineHost.SetAxis("Vertical", 0);
        // Q climbs 4 units a second with no forward input.
        EngineHost.Hold(KeyCode.Q);
        EngineHost.Seconds(1);
        Near(new Vector3(0, 4, 42.5f), cam.transform.position);
        EngineHost.Release(KeyCode.Q);
        // A large Mouse Y over two frames must leave the camera looking straight up, not past it,
        // so pitch stops at vertical.
        EngineHost.SetAxis("Mouse Y", 100);
        EngineHost.Frames(2);
        Near(Vector3.up, cam.transform.forward);
    }
}
