/*
 * Switch handler that calls BrokeEngine on the active aircraft's engine at engineIndex.
 */
using UnityEngine;

public class GUI_FuelSwitch : MonoBehaviour
{
    public int engineIndex = 1;

	private void OnSwitch (bool value) {
        Level.ActiveLevel.ActiveAircraft.goEngineManager[this.engineIndex].BrokeEngine();
	}
}
