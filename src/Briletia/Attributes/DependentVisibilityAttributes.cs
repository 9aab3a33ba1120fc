/*
 * Field attributes that carry a property name, a list of string values and a show-or-hide mode.
 * ShowWhen and HideWhen only fix the mode they pass to the shared abstract base, which keeps all
 * three in public fields for whatever code reads them.
 */
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Attributes
{
	public class ShowWhenAttribute : DependentVisibilityAttribute
	{
		public ShowWhenAttribute(string propertyName, params string[] propertyValues)
		:base(propertyName, DependencyTypes.ShowWhen, propertyValues) {}
	}

	public class HideWhenAttribute : DependentVisibilityAttribute
	{
		public HideWhenAttribute(string propertyName, params string[] propertyValues)
		:base(propertyName, DependencyTypes.HideWhen, propertyValues){}
	}
	
	public abstract class DependentVisibilityAttribute : PropertyAttribute
	{
		public string name;
		public string[] values;
		public DependencyTypes type;
		
		public DependentVisibilityAttribute(string propertyName, DependencyTypes dependencyType, params string[] propertyValues)
		{
			name   = propertyName;
			type   = dependencyType;
			// When the attribute is given no values, params makes this an empty array rather than
			// null.
			values = propertyValues;
		}

		public enum DependencyTypes
		{
			ShowWhen,
			HideWhen
		}
	}
}
