/*
 * Draws one HUD marker for a target tag each physics tick by projecting the tag into the cockpit
 * or main camera's viewport. A far on-screen target gets a waypoint and its distance, a near air
 * target gets a target mark, and an off-screen target gets a waypoint pinned to the screen edge.
 * Nothing shows until SetTargetTag is called.
 */
using UnityEngine;

public class GUITargetMark : MonoBehaviour {
	public GameObject Waypoint;
	public GameObject TargetAquired;
	public GameObject Target;
	public GameObject TargetID;
	public GameObject TargetDistance;

	private Camera MainCamera;
	private TargetTag targetTag;
	/// <summary>
	/// Covers the whole viewport, 0 to 1 on both axes, and is used to test whether the projected
	/// point is on screen.
	/// </summary>
	private Rect screenEdgeRect;

	private void Start()
	{
		InitCamera();
		screenEdgeRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}

	public void SetTargetTag(TargetTag target)
	{
		this.targetTag = target;
		this.TargetID.GetComponent<GUIText>().text = this.targetTag.Name;
	}

	/// <summary>
	/// Cockpit and seat views use the cockpit camera, and every other view uses the main camera.
	/// Start runs this only once, so it must be called again after the view changes.
	/// </summary>
	public void InitCamera()
	{
		switch (Level.ActiveLevel.CameraView) {
		case Level.CameraViewType.Cockpit: // Cockpit
		case Level.CameraViewType.SeatBirdAero: // Seat
			this.MainCamera = Level.ActiveLevel.CockpitCamera.GetComponent<Camera>();
			break;
		default:
			this.MainCamera = Level.ActiveLevel.MainCamera.GetComponent<Camera>();
			break;
		}
	}

	private void FixedUpdate ()
	{
		// Reset flags
		this.Waypoint.GetComponent<GUITexture>().enabled = false;
		this.Target.GetComponent<GUITexture>().enabled = false;
        this.TargetAquired.GetComponent<GUITexture>().enabled = false;
		this.TargetID.GetComponent<GUIText>().enabled = false;
		this.TargetDistance.GetComponent<GUIText>().enabled = false;

		if (Master.GameState != eGameState.PLAYING || this.targetTag == null || this.targetTag.transform == null) {
			return;
		}
		
		if (RW_NavigationManager.instance.CurrentTargetTag == this.targetTag) {
			// Camera pov
			var screenPos = MainCamera.WorldToViewportPoint(this.targetTag.transform.position);
			// Distance from plane
			float fDist;

			// A z above zero means the point is in front of the camera, and Contains checks only x
			// and y.
			if (screenPos.z > 0 && screenEdgeRect.Contains(screenPos)) {
				// Target on screen
				fDist = (Level.ActiveLevel.ActiveAircraft.transform.position - targetTag.transform.position).magnitude;
				if (fDist > targetTag.OnDistance) {
					// Show Waypoint
					this.transform.position = screenPos;
					this.Waypoint.GetComponent<GUITexture>().enabled = true;
					this.TargetDistance.GetComponent<GUIText>().enabled = true;
					// Shows the distance in nautical miles (1852 metres each) to one decimal.
					this.TargetDistance.GetComponent<GUIText>().text = string.Format("{0:0.0}", fDist/1852);
				} else {
					if (targetTag.IsAirTarget) {
						// Show Target
						this.transform.position = screenPos;
						this.Target.GetComponent<GUITexture>().enabled = true;
					}
				}
			} else {
				// Ground targets within OnDistance get no edge marker.
				if (targetTag.IsAirTarget || (Level.ActiveLevel.ActiveAircraft.transform.position - targetTag.transform.position).magnitude > targetTag.OnDistance) {
					// Target not on screen
					var offset = new Vector2((screenPos.x - 0.5f), (screenPos.y - 0.5f));

					// angle of the rotation
					float fAngle;

					// get angle based on quadrant
					if (screenPos.z > 0f)
						fAngle = Mathf.Atan2(offset.x, offset.y) - 90 * Mathf.Deg2Rad;
					else
						fAngle = Mathf.Atan2(offset.x, offset.y) + 90 * Mathf.Deg2Rad;

					float cos = Mathf.Cos(fAngle);
					float sin = Mathf.Sin(fAngle);
					
					// Each t is the distance from the centre, along the direction (cos, -sin), to
					// one viewport edge. For example, angle 0 gives t1 = -0.5, t2 = 0.5, and
					// infinite t3 and t4, so the smallest positive value is 0.5 and the mark lands
					// at (1, 0.5).
					float t1 = -0.5f / cos;
					float t2 = 0.5f / cos;
					float t3 = -0.5f / sin;
					float t4 = 0.5f / sin;

					float min = Mathf.Max(0, t1);
					min = Mathf.Max(min, t2);
					min = Mathf.Max(min, t3);
					min = Mathf.Max(min, t4);

					if (t1 > 0) min = Mathf.Min(min, t1);
					if (t2 > 0) min = Mathf.Min(min, t2);
					if (t3 > 0) min = Mathf.Min(min, t3);
					if (t4 > 0) min = Mathf.Min(min, t4);

					this.transform.position = new Vector2(0.5f + (min * cos), 0.5f - (min * sin));
					this.Waypoint.GetComponent<GUITexture>().enabled = true;
				}
			}
		}
		
	}
}
