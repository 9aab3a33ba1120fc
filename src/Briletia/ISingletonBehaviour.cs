/*
 * Declares one bool method, EnsureInstance, whose meaning is left to implementers.
 */
using UnityEngine;

namespace Briletia
{
	public interface ISingletonBehaviour
	{
		bool EnsureInstance();
	}
}
