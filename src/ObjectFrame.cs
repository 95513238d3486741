using UnityEngine;

/// <summary>
/// Position and rotation of one object in one recorded frame.
/// </summary>
public class ObjectFrame
{
	public Vector3 Position;
	public Vector3 Rotation;
}
