/*
 * When the scene starts, adds four copies of the roomButton prefab as children of this object,
 * keeping their local layout values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRoomButtons : MonoBehaviour
{
    public GameObject roomButton;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 4; ++i)
        {
            var cel = Instantiate(roomButton);
            cel.transform.SetParent(this.transform, false);
        }
    }
}
