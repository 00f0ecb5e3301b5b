/*
 * Scrolls a material's main texture offset each frame along a normalized direction at the given
 * speed, wrapping each component of the offset by one unit when it leaves the 0 to 1 range.
 */
using System;
using UnityEngine;

public class MaterialOffset : MonoBehaviour
{
	public Material material;
	public Vector2 direction;
	public float speed;
	private float currentTime;
	
	public Vector2 Direction
	{
		set
		{
			if (value.sqrMagnitude != 1f)
			{
				value.Normalize();
			}
			direction = value;
		}
	}
	
	private void Awake()
	{
		if (!material)
		{
			material = renderer.material;
		}
		direction.Normalize();
	}
	
	private void LateUpdate()
	{
		Vector2 mainTextureOffset = material.mainTextureOffset;
		mainTextureOffset += direction * speed * Time.deltaTime;
		mainTextureOffset.x = Clamp(mainTextureOffset.x);
		mainTextureOffset.y = Clamp(mainTextureOffset.y);
		material.mainTextureOffset = mainTextureOffset;
	}
	
	private float Clamp(float v)
	{
		// Wraps by one unit once per call, so 1.2 becomes 0.2 and -0.3 becomes 0.7.
		if (v > 1f)
		{
			v -= 1f;
		}
		else if (v < 0f)
		{
			v += 1f;
		}
		return v;
	}
}
