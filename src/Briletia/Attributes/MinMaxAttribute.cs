/*
 * Field-only attribute, at most one per field, that only stores the lower and upper limits passed
 * to it.
 */
using System;
using UnityEngine;

namespace Briletia.Attributes
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class MinMaxAttribute : PropertyAttribute
	{
		public float MinLimit = 0;
		public float MaxLimit = 1;
			
		public MinMaxAttribute(float minLimit, float maxLimit)
		{
			MinLimit = minLimit;
			MaxLimit = maxLimit;
		} 
	}
}
