/*
 * At each enable, puts OutdoorManager's texture on the renderer's second material.
 */
using UnityEngine;

public class SetOutdoorTexture : MonoBehaviour
{
	void OnEnable()
	{
		renderer.materials[1].mainTexture = OutdoorManager.Get();
	}
}
