/*
 * On enable, turns off emission on every child particle system, then waits one frame in a
 * coroutine and turns emission back on and restarts them.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach ( ParticleSystem s in systems )
		{
			s.enableEmission = false;

		}
		
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		// Yielding null defers the re-enable and Play to the next frame.
		yield return null;
		
		foreach ( ParticleSystem s in systems )
		{
			s.enableEmission = true;
			s.Play(true);
		}
	}
	
}
