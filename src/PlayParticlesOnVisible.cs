using System.Collections;
using UnityEngine;

/// <summary>
/// Emits a quantity of particles when the object becomes visible.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class PlayParticlesOnVisible : MonoBehaviour
{
	public BecameVisible becameVisible;
	public float delay;

	private void Awake()
	{
		// becameVisible must be assigned in the Inspector and is unhooked again in OnDestroy.
		becameVisible.OnVisible += OnVisible;
	}

	private void OnDestroy()
	{
		becameVisible.OnVisible -= OnVisible;
	}

	private void OnVisible()
	{
		// Each visibility event starts its own delayed single-particle emit.
		StartCoroutine(WaitAndPlay());
	}

	private IEnumerator WaitAndPlay()
	{
		yield return new WaitForSeconds(delay);
		particleSystem.Emit(1);
	}
}
