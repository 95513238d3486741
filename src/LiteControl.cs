/*
 * Keeps this object active only in the lite version, decided once on Awake.
 */
using UnityEngine;

public class LiteControl : MonoBehaviour
{
	
	void Awake()
	{
		gameObject.SetActive(Master.LiteVersion);
	}
}
