/*
 * Static wrappers let game code call native iOS functions: each public method forwards its
 * arguments to a private extern function linked into the app binary. getUniqueID,
 * showRateUsDialog, LoadImage and shareApplication call native code only when running on iPhone,
 * while the other wrappers call it with no platform check. showDatePicker stores the caller's
 * action in dateSelectListener before opening the native picker.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using DG.Tweening;


public class IosPlugin : MonoBehaviour
{
    /// <summary>
    /// Assigned by showDatePicker, and each call replaces the previous action, so only the most
    /// recent picker request's callback is kept.
    /// </summary>
    public static System.Action<DateTime> dateSelectListener { get; set; }

   
    /// <summary>
    /// With "__Internal", the function is resolved from the app binary itself, where native plugin
    /// code is statically linked on iOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _LoadImage(string url, string imageObjName);

    public static void getUniqueID()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _GetUniqueID();
        }
    }


    public static void showRateUsDialog(string title,string message,string rate,string later, string cancel)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _ShowRateUsDialog(title, message,rate,later,cancel);
        }
    }


	public static void LoadImage(string url, string imageObjName)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _LoadImage(url, imageObjName);
        }
	}


    [DllImport("__Internal")]
    private static extern void _ShowRateUsDialog(string title, string message, string rate, string later, string cancel);

    [DllImport("__Internal")]
    private static extern void _ShareText(string text);

    [DllImport("__Internal")]
    private static extern void _PickImage(string Text);

    [DllImport("__Internal")]
    private static extern void _PickDate(string text);

    [DllImport("__Internal")]
    private static extern void _Log(string text);

    [DllImport("__Internal")]
    private static extern void _GetLastNotification();

    [DllImport("__Internal")]
    private static extern void _GetUniqueID();


    public static void shareApplication()
    {
        // Any exception from the native call is caught and dropped, so a failed share never
        // reaches the caller.
        try
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _ShareText("Download and Play Backgammon: http://www.game-portal.example/get/");
            }
        }
        catch (Exception)
        {
        }
    }

    public static void showDatePicker(Action<DateTime> action)
    {
        // The listener is set before the native picker opens, so it is in place before the picker
        // is shown.
        dateSelectListener = action;
        _PickDate(LocalizedString.getText(Lang.Texts.done));
    }

    public static void Log(string log)
    {
        _Log(log);
    }

    public static void getLastNotification()
    {
        _GetLastNotification();
    }

    public static void pickImage(string name)
    {
        _PickImage(name);
    }
}
