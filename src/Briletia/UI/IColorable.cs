/*
 * Contract for objects that take a color for a numbered group and report their own group.
 */
using UnityEngine;

namespace Briletia.UI
{
	public interface IColorable
	{
		void SetColor (Color color, int group);

		int Group { get; }
	}
}
