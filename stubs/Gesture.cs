// Replacement for the touch-input asset's Gesture event hub, not the asset itself: the four events
// that the scenes subscribe to, and one call for each, through which the host feeds input.
using UnityEngine;

public delegate void GestureHandler(Vector2 screenPoint);

public class Gesture
{
	public static event GestureHandler onTouchDownE;
	public static event GestureHandler onTouchUpE;
	public static event GestureHandler onMouse1DownE;
	public static event GestureHandler onMouse1UpE;

	public static void TouchDown(Vector2 screenPoint) { if (onTouchDownE != null) onTouchDownE(screenPoint); }
	public static void TouchUp(Vector2 screenPoint) { if (onTouchUpE != null) onTouchUpE(screenPoint); }
	public static void Mouse1Down(Vector2 screenPoint) { if (onMouse1DownE != null) onMouse1DownE(screenPoint); }
	public static void Mouse1Up(Vector2 screenPoint) { if (onMouse1UpE != null) onMouse1UpE(screenPoint); }
}
