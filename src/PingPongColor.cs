using System;
using UnityEngine;

public class PingPongColor : MonoBehaviour
{
	public Material material;
	public Color fromColor = Color.white;
	public Color toColor = Color.blue;
	public float lerpTime = 1f;
	public string colorNameInShader;
	public Color originalColor = Color.white;
	
	private float initTime;
	private bool goingToColor = true;
	
	/// <summary>
	/// An empty shader property name falls back to "_Color".
	/// </summary>
	private void Awake()
	{
		if (this.colorNameInShader.Equals(string.Empty))
		{
			this.colorNameInShader = "_Color";
		}
		if (!this.material && renderer)
		{
			this.material = renderer.material;
		}
	}
	
	private void Update()
	{
		// The value can pass 1 slightly on the last frame. Color.Lerp clamps it, and the direction
		// then flips.
		float t = (Time.time - this.initTime) / this.lerpTime;
		Color color = this.goingToColor ? Color.Lerp(this.fromColor, this.toColor, t) : Color.Lerp(this.toColor, this.fromColor, t);
		this.material.SetColor(this.colorNameInShader, color);
		if (t >= 1f)
		{
			this.goingToColor = !this.goingToColor;
			this.initTime = Time.time;
		}
	}
	
	private void OnEnable()
	{
		this.goingToColor = true;
		this.initTime = Time.time;
	}
	
	/// <summary>
	/// The material is left at originalColor rather than at whatever colour was current mid-cycle.
	/// </summary>
	private void OnDisable()
	{
		this.material.SetColor(this.colorNameInShader, this.originalColor);
	}
}
