/*
 * Logs which of four aspect-ratio buckets the main camera falls into at start, and can letterbox
 * or pillarbox the main camera's viewport to a given width-to-height ratio.
 */
using UnityEngine;

public class SetAspectRatio : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {


        // Thresholds run from widest down, so each branch only sees aspects below the previous
        // one: 1.78 logs 16:9, 1.6 logs 3:2.
        if (Camera.main.aspect >= 2.0f)
        {

            Debug.Log("18:9");
        }

        else if (Camera.main.aspect >= 1.7f)
        {

            Debug.Log("16:9");
        }
        else if (Camera.main.aspect >= 1.5f)
        {

            Debug.Log("3:2");
        }
        else
        {

            Debug.Log("4:3");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void SetAspect(float width, float height)
    {
        float targetAspect = width / height;
        float screenAspect = (float)Screen.width / Screen.height;
        // Below 1 the screen is narrower than the target: target 16:9 (1.78) on a 4:3 screen
        // (1.33) gives 0.75, so height 0.75 centred at y 0.125.
        float scaleHeight = screenAspect / targetAspect;
        Camera camera = Camera.main;

        if (scaleHeight < 1)
        {
            Rect rect = camera.rect;
            rect.width = 1;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1 - scaleHeight) / 2;
            camera.rect = rect;
        }
        else
        {
            // Otherwise the screen is wider, so width shrinks by the inverse and is centred
            // horizontally.
            float scaleWidth = 1 / scaleHeight;
            Rect rect = camera.rect;
            rect.width = scaleWidth;
            rect.height = 1;
            rect.x = (1 - scaleWidth) / 2;
            rect.y = 0;
            camera.rect = rect;
        }
    }
}
