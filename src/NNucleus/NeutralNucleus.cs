/*
 * Nucleus kind that adds nothing and behaves exactly as Nucleus.
 */
namespace NNucleus
{
	public class NeutralNucleus : Nucleus
	{
	}
}
