/*
 * On start, fills this object with 150 copies of the cell prefab and sets each copy's first child
 * Text to a fixed string.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineUserTable : MonoBehaviour
{
    public GameObject cell;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 150; ++i)
        {
            var cel = Instantiate(cell);
            // The cell prefab needs at least one Text under it, or indexing [0] throws.
            cel.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text = "bumu";
            cel.transform.SetParent(this.transform, false);
        }
    }
}
