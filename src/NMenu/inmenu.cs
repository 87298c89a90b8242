using UnityEngine;

//used to modify game menus for game upgrades
namespace NMenu {
	/// <summary>
	/// Callback type with no arguments and no result.
	/// </summary>
	public delegate void callbackFunc();
}
