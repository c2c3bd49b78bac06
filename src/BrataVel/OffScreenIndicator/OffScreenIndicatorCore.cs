using BrataVel.OffScreenIndicator;
using UnityEngine;

/// <summary>
/// Calculation class for off screen indicator.
/// </summary>
namespace BrataVel.OffScreenIndicator
{
    public class OffScreenIndicatorCore
    {

		/// <summary>
		/// Returns the screen position of the target.
		/// </summary>
		/// <returns>The screen position.</returns>
		/// <param name="mainCamera">Main camera.</param>
		/// <param name="targetPosition">Global coordinates of the target</param>
		public static Vector3 GetScreenPosition(Camera mainCamera, Vector3 targetPosition){
			return mainCamera.WorldToScreenPoint(targetPosition);
		}

		/// <summary>
		/// Determines whether this target is visible in the screen.
		/// </summary>
		/// <returns><c>true</c> if this instance is target visible; otherwise, <c>false</c>.</returns>
		/// <param name="screenPosition">Screen position.</param>
		public static bool IsTargetVisible(Vector3 screenPosition){
			// z > 0 rules out points behind the camera. Points exactly on a screen edge count as
			// off-screen.
			return (screenPosition.z > 0 && screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height);
		}

		/// <summary>
		/// Returns the position of the arrow indicator
		/// </summary>
		/// <param name="screenPosition">Screen position (It will refer to the resulting position)</param>
		/// <param name="angle">Angle (It will refer to the angle of the arrow)</param>
		/// <param name="screenCentre">Screen centre coordinates</param>
		/// <param name="screenBounds">Screen bounds with padding included.</param>
		public static void GetArrowIndicatorPositionAndAngle(ref Vector3 screenPosition, ref float angle, Vector3 screenCentre, Vector3 screenBounds){
			// screenBounds are half-extents measured from the centre.
			screenPosition -= screenCentre;
			// Behind the camera, WorldToScreenPoint mirrors the point through the centre. Flipping
			// it makes the arrow point to the side the target is really on.
			if (screenPosition.z < 0f)
				screenPosition *= -1f;

			// The angle is in radians. The point is first pushed to the left or right bound along
			// this direction, then pulled back to the top or bottom bound if it overshoots.
			// Example: with bounds (900, 500) and offset (300, 400), tan is 1.33, giving (900,
			// 1200). Since 1200 > 500, the result is (375, 500).
			angle = Mathf.Atan2(screenPosition.y, screenPosition.x);
			float tanAngle = Mathf.Tan(angle);

			if (screenPosition.x > 0f) {
				screenPosition = new Vector3(screenBounds.x,	screenBounds.x * tanAngle, 0f);
			}else {
				screenPosition = new Vector3(-screenBounds.x,	-screenBounds.x * tanAngle, 0f);
			}

			if (screenPosition.y > screenBounds.y) {
				screenPosition = new Vector3(screenBounds.y / tanAngle, screenBounds.y , 0f);
			} else if (screenPosition.y < -screenBounds.y) {
				screenPosition = new Vector3(-screenBounds.y / tanAngle, -screenBounds.y, 0f);
			}
			screenPosition += screenCentre;
		}
    }
}
