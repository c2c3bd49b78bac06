/*
 * Checks the off-screen indicator helpers. Arrow projects a world point through a fresh default
 * camera, records whether it is on screen, then clamps it to an arrow position and angle around
 * the centre (960,540) with bounds (900,500).
 */
using UnityEngine;
using Xunit;
using static BrataVel.OffScreenIndicator.OffScreenIndicatorCore;

public class OffScreenIndicatorTests
{
    static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, $"{want} vs {got}"); }

    static (Vector3, float, bool) Arrow(float x, float y, float z)
    {
        EngineHost.Reset();
        Vector3 at = GetScreenPosition(new GameObject("Camera").AddComponent<Camera>(), new Vector3(x, y, z));
        bool seen = IsTargetVisible(at);
        float angle = 0;
        GetArrowIndicatorPositionAndAngle(ref at, ref angle, new Vector3(960, 540, 0), new Vector3(900, 500, 0));
        return (at, angle, seen);
    }

    [Fact]
    public void TargetOffToTheRightGetsAnArrowOnTheRightEdge()
    {
        Assert.True(Arrow(0, 0, 10).Item3);
        var (at, angle, seen) = Arrow(100, 10, 10);
        Assert.False(seen);
        // Target (100,10) clamps to the right edge 960+900 = 1860, and slope 10/100 lifts it
        // 900×0.1 = 90 to y 630, with angle atan(0.1).
        Near(new Vector3(1860, 630, 0), at);
        Assert.Equal(Mathf.Atan(0.1f), angle, 4);
    }

    [Fact]
    public void ArrowStopsAtTopAndBottomAndPointsToTargetsBehind()
    {
        var (at, _, _) = Arrow(1, 100, 10);
        // A target far above pins to the top, 540+500 = 1040, just right of centre.
        Assert.Equal(1040, at.y, 2);
        Assert.InRange(at.x, 960.1f, 1000);
        var (low, angle, _) = Arrow(-100, -100, 10);
        // A diagonal down-left target stops at y 40 and x 960-500 = 460, pointing at -135°.
        Near(new Vector3(460, 40, 0), low);
        Assert.Equal(-135, angle * Mathf.Rad2Deg, 2);
        var (behind, _, seen) = Arrow(10, 0, -10);
        Assert.False(seen);
        // A target behind the camera is not visible and still lands on the right edge at centre
        // height.
        Near(new Vector3(1860, 540, 0), behind);
        Assert.False(IsTargetVisible(new Vector3(0, 540, 1)));
    }
}
