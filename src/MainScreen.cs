/*
 * Holds shared static width and height values; nothing here assigns them.
 */
using Facebook.Unity;
using UnityEngine;
public class MainScreen
{
    #region Variables
    public static float width;
    public static float height;
    #endregion
}
