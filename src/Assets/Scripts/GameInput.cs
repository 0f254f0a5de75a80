using UnityEngine;

/// <summary>
/// Maps mouse-button queries onto touches on iOS and Android. The same idx picks a touch there and
/// a mouse button everywhere else.
/// </summary>
public class GameInput {
	/// <summary>
	/// Determines whether this instance is mouse button held the specified idx.
	/// </summary>
	/// <returns><c>true</c> if this instance is mouse button held the specified idx; otherwise, <c>false</c>.</returns>
	/// <param name="idx">Index.</param>
	public static bool OnHeld(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			// A held touch is one that moved or stayed still this frame. An idx at or past
			// touchCount returns false before GetTouch can be called with it.
			if(idx < Input.touchCount) return (Input.GetTouch(idx).phase == TouchPhase.Moved || Input.GetTouch(idx).phase == TouchPhase.Stationary);
			return false;
        default:
            return Input.GetMouseButton(idx);
        }

	}
	/// <summary>
	/// Determines whether this instance is mouse button pressed the specified idx.
	/// </summary>
	/// <returns><c>true</c> if this instance is mouse button pressed the specified idx; otherwise, <c>false</c>.</returns>
	/// <param name="idx">Index.</param>
	public static bool OnPressed(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			// True only on the frame the touch begins.
			if(idx < Input.touchCount) return (Input.GetTouch(idx).phase == TouchPhase.Began);
			return false;
        default:
            return Input.GetMouseButtonDown(idx);
        }
	}
	/// <summary>
	/// Determines whether this instance is mouse button released the specified idx.
	/// </summary>
	/// <returns><c>true</c> if this instance is mouse button released the specified idx; otherwise, <c>false</c>.</returns>
	/// <param name="idx">Index.</param>
	public static bool OnReleased(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			// Only the Ended phase counts, so a Canceled touch never reports as released.
			if(idx < Input.touchCount) return (Input.GetTouch(idx).phase == TouchPhase.Ended);
			return false;
        default:
            return Input.GetMouseButtonUp(idx);
        }
	}
	/// <summary>
	/// Gets the mouse point.
	/// </summary>
	/// <returns>The mouse point.</returns>
	/// <param name="idx">Index.</param>
	public static Vector2 GetMousePoint(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			if(idx < Input.touchCount) 
				return Input.GetTouch(idx).position;
			// With no touch at idx, callers get Actor.INVALID_POS and should compare against it
			// rather than use it as a point.
			return Actor.INVALID_POS;
        default:
            // Input.mousePosition is a Vector3, so its z is dropped in the conversion to Vector2.
            return Input.mousePosition;
        }

	}
	/// <summary>
	/// Gets the touch delta position.
	/// </summary>
	/// <returns>The touch delta position.</returns>
	/// <param name="idx">Index.</param>
	public static Vector2 GetTouchDeltaPosition(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			if(idx < Input.touchCount) 
				return Input.GetTouch(idx).deltaPosition;
			return Actor.INVALID_POS;
        default:
            // Non-touch platforms always report zero movement.
            return Vector2.zero;
        }

	}
	/// <summary>
	/// Gets the touch delta time.
	/// </summary>
	/// <returns>The touch delta time.</returns>
	/// <param name="idx">Index.</param>
	public static float GetTouchDeltaTime(int idx)
	{
        switch(Application.platform)
        {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			if(idx < Input.touchCount) 
				return Input.GetTouch(idx).deltaTime;
			// Zero both when no touch exists at idx and on non-touch platforms.
			return 0f;
        default:
            return 0f;
        }
	}
}
