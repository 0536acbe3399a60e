using UnityEngine;

public enum Swipe
{
    None,
    Up,
    Down,
    Left,
    Right
}

public static class SwipeHelper
{
    // None inside the dead zone, else the longer axis's direction; screen y grows upwards.
    public static Swipe GetSwipeDirection(Vector2 start, Vector2 end, float deadZone)
    {
        Vector2 delta = end - start;
        if (delta.magnitude < deadZone)
        {
            return Swipe.None;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            return delta.x > 0 ? Swipe.Right : Swipe.Left;
        }
        return delta.y > 0 ? Swipe.Up : Swipe.Down;
    }
}
