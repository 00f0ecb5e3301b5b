using UnityEngine;

#region Direction Classes
namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction: forward, reverse, or toggle.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// Direction is a sign: -1 reverse, 0 toggle, 1 forward.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	/// <summary>
	/// Whether the tweened target object will be enabled or disabled at the end of the animation.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same -1/0/1 signs as Direction, with 0 meaning never disable.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// With EnableThenPlay, the target is enabled before it plays.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
	
	/// <summary>
	/// Which trigger will cause the animation to play.
	/// </summary>
	
	public enum Trigger
	{
		/// <summary>
		/// Values are implicit from 0 in declaration order. Appending keeps serialized triggers
		/// valid.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
#endregion
