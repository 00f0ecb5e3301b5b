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
			// Unity's Normalize leaves a zero vector at zero, so a zero direction stops the
			// scroll.
			if (value.sqrMagnitude != 1f)
			{
				value.Normalize();
			}
			this.direction = value;
		}
	}
	
	private void Awake()
	{
		if (!this.material)
		{
			this.material = renderer.material;
		}
		this.direction.Normalize();
	}
	
	private void LateUpdate()
	{
		Vector2 mainTextureOffset = this.material.mainTextureOffset;
		mainTextureOffset += this.direction * this.speed * Time.deltaTime;
		mainTextureOffset.x = this.Clamp(mainTextureOffset.x);
		mainTextureOffset.y = this.Clamp(mainTextureOffset.y);
		this.material.mainTextureOffset = mainTextureOffset;
	}
	
	/// <summary>
	/// This wraps by a single unit only. That holds while the step per frame stays below 1.
	/// </summary>
	private float Clamp(float v)
	{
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
