/*
 * Wires three buttons to a Wheel at start, with generate, spin and clear each forwarding to the
 * matching wheel call.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelBase : MonoBehaviour
{
    public Wheel wheel;
    public Button btn_generate;
    public Button btn_spin;
    public Button btn_clear;
    // Use this for initialization
    void Start()
    {
        btn_spin.onClick.AddListener(spinClicked);
        btn_generate.onClick.AddListener(generateClicked);
        btn_clear.onClick.AddListener(clearClicked);

    }

    // Update is called once per frame
    void Update()
    {

    }
    void generateClicked()
    {
        wheel.generate();
    }
    void spinClicked()
    {
        // The spin target passed is always 5.
        wheel.spinTo(5);
    }
    void clearClicked()
    {

        wheel.clear();
    }
}
