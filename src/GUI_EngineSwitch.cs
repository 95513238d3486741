/*
 * Switch handler that fires the engine at engineIndex on the active aircraft.
 */
using UnityEngine;

public class GUI_EngineSwitch : MonoBehaviour
{
	public int engineIndex = 1;
	
	private void OnSwitch (bool value)
	{
		Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].FireEngine();
	}
}
