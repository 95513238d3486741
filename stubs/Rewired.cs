// Replacement for the Rewired input plug-in (not this project's): players hold named actions that the host presses and releases.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public static readonly PlayerManager players = new PlayerManager();
	}

	public class PlayerManager
	{
		readonly Dictionary<int, Player> all = new Dictionary<int, Player>();
		public Player GetPlayer(int playerId)
		{
			Player p;
			if (!all.TryGetValue(playerId, out p)) all[playerId] = p = new Player();
			return p;
		}
	}

	public class Player
	{
		readonly Dictionary<string, int> held = new Dictionary<string, int>();
		/// <summary>The action counts as held from the next frame on; GetButtonDown is true in that frame only.</summary>
		public void Press(string action) { if (!held.ContainsKey(action)) held[action] = Time.frameCount + 1; }
		public void Release(string action) { held.Remove(action); }
		public bool GetButton(string action) { int f; return held.TryGetValue(action, out f) && Time.frameCount >= f; }
		public bool GetButtonDown(string action) { int f; return held.TryGetValue(action, out f) && Time.frameCount == f; }
	}
}
