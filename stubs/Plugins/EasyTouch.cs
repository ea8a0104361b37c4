// Stand-in for the EasyTouch plug-in: the touch events the game listens to. Touches come from the
// host through the Feed* calls and Swipe. Not the plug-in itself.
using UnityEngine;

public static class EasyTouch
{
	public delegate void GestureHandler(Gesture gesture);

	public enum SwipeDirection { None, Left, Right, Up, Down }

	public static event GestureHandler On_TouchStart;
	public static event GestureHandler On_TouchUp;
	public static event GestureHandler On_DragStart;
	public static event GestureHandler On_Drag;
	public static event GestureHandler On_DragEnd;

	public static void FeedTouchStart(Gesture g) { On_TouchStart?.Invoke(g); }
	public static void FeedTouchUp(Gesture g) { On_TouchUp?.Invoke(g); }
	public static void FeedDragStart(Gesture g) { On_DragStart?.Invoke(g); }
	public static void FeedDrag(Gesture g) { On_Drag?.Invoke(g); }
	public static void FeedDragEnd(Gesture g) { On_DragEnd?.Invoke(g); }

	/// <summary>
	/// A whole swipe by finger 0 on `picked`: touch start, drag start, `drags` drag events in
	/// direction `dir`, drag end and touch up.
	/// </summary>
	public static void Swipe(GameObject picked, SwipeDirection dir, int drags)
	{
		Gesture g = new Gesture { pickedObject = picked, fingerIndex = 0, swipe = dir };
		FeedTouchStart(g);
		FeedDragStart(g);
		for (int i = 0; i < drags; i++)
			FeedDrag(g);
		FeedDragEnd(g);
		FeedTouchUp(g);
	}
}
