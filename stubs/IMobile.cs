// Stand-in for the i-mobile ad SDK: a rectangle ad that keeps whether it is loaded and shown.
using UnityEngine;

public static class IMobileRectangleManager
{
    public static bool loaded;
    public static bool showing;

    public static void Load()
    {
        loaded = true;
    }

    public static void Show()
    {
        showing = true;
    }

    public static void Hide()
    {
        showing = false;
    }
}

public class IMobileNativeObserver : MonoBehaviour
{
}
