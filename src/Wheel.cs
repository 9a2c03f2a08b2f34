/*
 * Lays out sliceCount "WheelSlice" children around the center, each turned by an equal share of
 * 360 degrees, and spins the whole wheel to a chosen slice with a 3 second DOTween rotation.
 * generate clears any earlier slices first.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A test wheel of equal slices, driven by WheelBase's buttons.
/// </summary>
public class Wheel : MonoBehaviour
{
    public int sliceCount = 10;

    public void generate()
    {
        clear();
        for (int i = 0; i < sliceCount; i++)
        {
            GameObject slice = Utils.addGameObject("WheelSlice", gameObject);
            // With 10 slices, slice i is turned to i × 36 degrees, so slice 3 sits at 108.
            slice.transform.eulerAngles = new Vector3(0, 0, i * 360f / sliceCount);
        }
    }

    public void spinTo(int slice)
    {
        // The target is three full turns minus the slice's angle; slice 2 of 10 gives 1080 − 72 =
        // 1008 degrees. FastBeyond360 lets the tween run past 360 instead of taking the shortest
        // way.
        transform.DORotate(new Vector3(0, 0, 3 * 360f - slice * 360f / sliceCount), 3f, RotateMode.FastBeyond360);
    }

    public void clear()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
