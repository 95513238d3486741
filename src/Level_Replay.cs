/*
 * Records one frame of the aircraft each fixed step while the level is playing and not in replay.
 * In replay, once StartReplay or PlayPauseReplay turns playback on, it applies the stored frames
 * in order from replayIndex; InitReplay picks the starting frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level that records the aircraft every fixed step while playing and plays the recording back.
/// </summary>
public class Level_Replay : Level
{
	List<ObjectFrameAircraft> frames = new List<ObjectFrameAircraft>();
	public int replayIndex;
	bool replaying;

	public int ReplayFrameCount
	{
		get { return frames.Count; }
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Master.Replay)
		{
			// Stops at the last frame, leaving the aircraft in its final recorded pose.
			if (replaying && replayIndex < frames.Count)
				Apply(frames[replayIndex++]);
		}
		else if (Master.GameState == eGameState.PLAYING)
		{
			frames.Add(new ObjectFrameAircraft {
				Position = ActiveAircraft.transform.position,
				Rotation = ActiveAircraft.transform.localEulerAngles,
				Potenza = ActiveAircraft.Power,
				Altitude = ActiveAircraft.transform.position.y,
				GearState = ActiveAircraft.WingsState,
				WingsAngle = ActiveAircraft.WingsAngle,
				Flaps = ActiveAircraft.Flaps
			});
		}
	}

	void Apply(ObjectFrameAircraft frame)
	{
		// Aircraft.FixedUpdate returns early in replay, so nothing overrides the pose set here.
		ActiveAircraft.transform.position = frame.Position;
		ActiveAircraft.transform.localEulerAngles = frame.Rotation;
		ActiveAircraft.Power = frame.Potenza;
		ActiveAircraft.WingsState = frame.GearState;
		ActiveAircraft.SetWings(frame.WingsAngle);
		ActiveAircraft.SetFlaps(frame.Flaps);
	}

	/// <summary>
	/// Part 0 to 4 starts at the beginning of that fifth of the recording.
	/// </summary>
	public override void InitReplay(int part)
	{
		// Multiplying first keeps integer precision: with 503 frames, part 2 starts at 2 × 503 / 5
		// = 201.
		replayIndex = part * frames.Count / 5;
	}

	public override void StartReplay()
	{
		replaying = true;
	}

	public override void StopReplay()
	{
		replaying = false;
	}

	public override void PlayPauseReplay()
	{
		replaying = !replaying;
	}

	public override void NextReplayCamera()
	{
		// Cycles the three views in order and wraps around: Chase (2) plus one, mod 3, gives
		// Cockpit (0).
		CameraView = (CameraViewType)(((int)CameraView + 1) % 3);
		ApplyCameraView();
	}
}
