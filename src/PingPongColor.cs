/*
 * Animates a shader colour back and forth between two colours, each leg taking lerpTime seconds,
 * and writes originalColor to the material when disabled.
 */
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
	
	private void Awake()
	{
		if (colorNameInShader.Equals(string.Empty))
		{
			colorNameInShader = "_Color";
		}
		if (!material && renderer)
		{
			material = renderer.material;
		}
	}
	
	private void Update()
	{
		// Color.Lerp clamps t, so a late frame that pushes t past 1 still lands exactly on the end
		// colour before the direction flips.
		float t = (Time.time - initTime) / lerpTime;
		Color color = goingToColor ? Color.Lerp(fromColor, toColor, t) : Color.Lerp(toColor, fromColor, t);
		material.SetColor(colorNameInShader, color);
		if (t >= 1f)
		{
			goingToColor = !goingToColor;
			initTime = Time.time;
		}
	}
	
	private void OnEnable()
	{
		goingToColor = true;
		initTime = Time.time;
	}
	
	private void OnDisable()
	{
		material.SetColor(colorNameInShader, originalColor);
	}
}
