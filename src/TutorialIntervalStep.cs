/*
 * A tutorial step that closes itself interval seconds after opening; an interval of zero or less
 * leaves it open.
 */
using UnityEngine;

public class TutorialIntervalStep : TutorialStep {
	public float interval = 3;
	
	protected override void StepEnter () {
		base.StepEnter ();
		
		if(interval > 0) {
			InvokeHelper.Invoke(this, "StepExit", interval);
		}
	}

	protected override void StepExit () {
		base.StepExit ();
	}

}
