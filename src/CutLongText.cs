/*
 * Records the RectTransform's width when the component starts. The per-physics-step method does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutLongText : MonoBehaviour
{ 
    string oldText = string.Empty;
    public float w;
    public float pw;
    // Use this for initialization
    void Start()
    {        
        w = GetComponent<RectTransform>().rect.width;        
    }

    void FixedUpdate()
    {
    }
}
