using UnityEngine;

/// <summary>
/// One engine of an aircraft; only a running engine gives power.
/// </summary>
public class EngineManager : MonoBehaviour
{
	public bool Running = true;

	public void FireEngine()
	{
		Running = true;
	}

	public void BrokeEngine()
	{
		Running = false;
	}
}
