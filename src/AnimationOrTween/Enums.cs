using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the animation in.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// Reverse is -1, Toggle is 0 and Forward is 1.
		/// </summary>
		Reverse = -1,
		Toggle, // Could be either forward or reverse depending on the current state
		Forward,
	}
	
	/// <summary>
	/// Whether the panel needs to be enabled or disabled if animation isn't possible.
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
	}
	
	/// <summary>
	/// When disabled, should the panel continue to stay active as an object after the animation has finished?
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 disables after a reverse play and 1 after a forward play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable        =  0,
		DisableAfterForward =  1,
	}
	
	/// <summary>
	/// List of all the possible triggers.
	/// </summary>
	
	public enum Trigger
	{
		/// <summary>
		/// Unity stores enum fields as their integer value, so renumbering these changes what saved
		/// settings mean.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,

		OnHoverTrue = 3,
		OnHoverFalse = 4,

		OnPressTrue = 5,
		OnPressFalse = 6,
		
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		
		// NOTE: Use the 'mouse or key released' condition here, not 'mouse or key pressed'
		OnDoubleClick = 10,
		
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
