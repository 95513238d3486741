using UnityEngine;
using Rewired;

/// <summary>
/// Empty component; Start and Update do nothing, so it adds only its presence.
/// </summary>
public class ProItem : MonoBehaviour {
	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		
	}
}
