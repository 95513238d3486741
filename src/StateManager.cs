/*
 * Exposes the active level's running time through the instance that woke last.
 */
using UnityEngine;

public class StateManager : MonoBehaviour
{
	public static StateManager ActiveStateManager;
	public bool Vertical;

	public float LevelTime
	{
		get { return Level.ActiveLevel.LevelTime; }
	}

	void Awake()
	{
		ActiveStateManager = this;
	}
}
