/*
 * Switches UI Images and Texts to a grayscale material and back again. grayScale records each
 * component's current material in a static list keyed by instance ID, then assigns a copy that
 * uses the "Grayscale" shader. originalColors looks up the same ID and puts the recorded material
 * back. Every caller shares the list, which is created on the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrayScale : MonoBehaviour
{
    static List<KeyValuePair<long, UnityEngine.Color>> colors;

    static List<KeyValuePair<long, Material>> mats;


    /// <summary>
    /// Visits every Image and then every Text on ob and its children. GetComponentsInChildren skips
    /// inactive objects by default.
    /// </summary>
    public static void grayScaleWithChildren(GameObject ob)
    {

        var imgs = ob.GetComponentsInChildren<Image>();
        foreach (var img in imgs)
        {
            grayScale(img.gameObject);
        }

        var txts = ob.GetComponentsInChildren<Text>();
        foreach (var txt in txts)
        {
            grayScale(txt.gameObject);
        }

    }

    public static void grayScale(GameObject ob)
    {

        var img = ob.GetComponent<Image>();
        var txt = ob.GetComponent<Text>();

        if (img != null)
        {

            addToMaterials(img);

            // The material is copied rather than edited, so other graphics that share the original
            // material keep their colors.
            var mat = Object.Instantiate(img.material);
            mat.SetFloat("_Grayscale", 1f);
            mat.shader = Shader.Find("Grayscale");
            img.material = mat;
        }

        if (txt != null)
        {

            addToMaterials(txt);
            var mat = Object.Instantiate(txt.material);

            mat.SetFloat("_Grayscale", 1f);
            mat.shader = Shader.Find("Grayscale");
            txt.material = mat;
        }
    }

    /// <summary>
    /// Uses the first entry recorded for this component. If grayScale never ran on it the lookup
    /// gives null, and Graphic then falls back to its default material.
    /// </summary>
    public static void originalColors(GameObject ob)
    {
        var img = ob.GetComponent<Image>();
        var txt = ob.GetComponent<Text>();

        if (img != null)
        {
            img.material = getMaterialOfObject(img);
        }

        if (txt != null)
        {
            txt.material = getMaterialOfObject(txt);
        }
    }


    static void addToMaterials(Image img)
    {
        var prev = getMaterialOfObject(img);
        // Appends on every call, even when this ID already has an entry. Lookups return the first
        // match, so restoring gives the material from the earliest call.
        mats.Add(new KeyValuePair<long, Material>(img.GetInstanceID(), img.material));
    }

    static void addToMaterials(Text txt)
    {
        var prev = getMaterialOfObject(txt);
        mats.Add(new KeyValuePair<long, Material>(txt.GetInstanceID(), txt.material));
    }



    static void addToColors(Image img)
    {
        var c = getColorOfObject(img);
        if (c != Color.clear)
            colors.Add(new KeyValuePair<long, Color>(img.GetInstanceID(), img.color));
    }

    static Color getColorOfObject(Image img)
    {
        if (colors == null)
            colors = new List<KeyValuePair<long, UnityEngine.Color>>();


        foreach (var kp in colors)
        {
            if (kp.Key == img.GetInstanceID())
            {
                return kp.Value;
            }

        }
        return Color.clear;
    }

    /// <summary>
    /// Linear scan by instance ID. It also creates the list, which makes mats non-null before
    /// addToMaterials appends to it.
    /// </summary>
    static Material getMaterialOfObject(Image img)
    {

        if (mats == null)
            mats = new List<KeyValuePair<long, Material>>();


        foreach (var kp in mats)
        {
            if (kp.Key == img.GetInstanceID())
            {
                return kp.Value;
            }

        }
        return null;
    }

    static Material getMaterialOfObject(Text txt)
    {

        if (mats == null)
            mats = new List<KeyValuePair<long, Material>>();


        foreach (var kp in mats)
        {
            if (kp.Key == txt.GetInstanceID())
            {
                return kp.Value;
            }

        }
        return null;
    }
}
