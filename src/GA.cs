/*
 * Singleton holder for the analytics component. The scene instance registers itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GA : MonoBehaviour
{   
    public GoogleAnalyticsV4 googleAnalytics;
    private static GA instance;
    public static GA Instance
    {
        get
        {
            // Reading Instance before any Start creates a new bare object whose googleAnalytics is
            // unset.
            if (instance == null)
            {
                GameObject t = new GameObject();
                instance = t.AddComponent<GA>();
            }
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // A later Start does not replace an instance created already.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
