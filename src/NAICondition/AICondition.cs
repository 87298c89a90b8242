/*
 * Conditional delegator to simplify AI additions. 
 */
using UnityEngine;

namespace NAICondition
{
	/// <summary>
	/// Takes no arguments and returns an int. What the result means is left to each user.
	/// </summary>
	public delegate int AICondition();
}
