/*
 * Trigger for one waterfall segment: when the object named Player enters or leaves, tells the
 * controller on the Waterfall object to switch that segment's animation on or off.
 */
using UnityEngine;

public class EnterWaterfallPart : MonoBehaviour
{
    /// <summary>
    /// Index into WaterfallController.WaterFallParts; it must be in range there.
    /// </summary>
    public int indexWaterfallPart;

    private WaterfallController _waterfallController;

    private void Start()
    {
        _waterfallController = GameObject.Find("Waterfall").GetComponent<WaterfallController>();
    }

    private void Update()
    {

    }

    protected void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "Player")
        {
            _waterfallController.ActiveAnimation(indexWaterfallPart);
        }
    }

    protected void OnTriggerExit(Collider collider)
    {
        if (collider.name == "Player")
        {
            _waterfallController.DeactiveAnimation(indexWaterfallPart);
        }
    }
}
