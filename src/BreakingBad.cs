/*
 * Counts broken obstacles reported by GameManager, reports each one as partial progress, completes
 * at obstaclesBroken, and keeps the count in the save data's attribute dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class BreakingBad : Mission
{
	public int obstaclesBroken;
	private int currentValue;

	private void OnEnable()
	{
		GameManager.OnObstacleBroken += OnObstacleBroken;
	}

	private void OnDisable()
	{
		GameManager.OnObstacleBroken -= OnObstacleBroken;
	}

	private void OnObstacleBroken()
	{
		currentValue++;

		OnPartialCompleted();

		if (currentValue < obstaclesBroken) return;
		OnCompleted();
	}
	
	public override Data Save()
	{
		var attributes = new Dictionary<string, string>
		{
			{ "ObstaclesBroken", currentValue.ToString() }
		};
	
		return new Data(id, completed, attributes);
	}
	
	public override void Restore(Data data)
	{
		base.Restore(data);
		// A save without the key restores the count as zero, and a value that is not an integer
		// makes int.Parse throw.
		currentValue = data.Attributes.ContainsKey("ObstaclesBroken") ? int.Parse(data.Attributes["ObstaclesBroken"]) : 0;
	}
}
