/*
 * Once enabled, checks the particle system every half second. When neither it nor its children are
 * alive, it deactivates the object tree or destroys the object, then stops checking.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Auto-destructs GameObject if particle system is not alive.
/// </summary>
[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	private void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);

			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
                    gameObject.SetActiveRecursively(false);
				}
				else
				{
					Destroy(gameObject);
				}
				break;
			}
		}
	}
}
