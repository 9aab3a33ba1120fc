/*
 * Transform extensions that read child lists or change one axis of position, rotation or scale.
 * The child methods walk children in index order and test each child's own activeSelf flag. The
 * setters rebuild the whole vector or Euler rotation with one component replaced. Only X, Y and Z
 * are handled; Axes.W logs a warning and changes nothing.
 */
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Extensions
{
	public static class TransformExtensions
	{
		public static Transform[] GetChildren(this Transform transform)
		{
			// A transform with no children yields an empty array.
			Transform[] children = new Transform[transform.childCount];

			for(int i = 0; i < transform.childCount; i++)
				children[i] = transform.GetChild(i);
			
			return children;
		}
		
		public static int GetActiveChildCount(this Transform transform)
		{
			int numChildren = 0;
			
			for(int i = 0; i < transform.childCount; i++)
				if(transform.GetChild(i).gameObject.activeSelf) numChildren++;
			
			return numChildren;
		}
		
		public static Transform[] GetActiveChildren(this Transform transform)
		{
			// The array is sized by the same activeSelf test used in the fill loop below; if the
			// two tests differ, the size and the number of filled entries disagree.
			Transform[] children = new Transform[transform.GetActiveChildCount()];
			int index = 0;

			for(int i = 0; i < transform.childCount; i++)
				if(transform.GetChild(i).gameObject.activeSelf) children[index++] = transform.GetChild(i);
			
			return children;
		}

		public static void SetPosition(this Transform transform, Axes axis, float value)
		{
			switch(axis)
			{
				// position is returned by value, so the method assigns a new Vector3; changing a
				// component of the returned copy would not move the transform.
				case Axes.X: transform.position = new Vector3(value, transform.position.y, transform.position.z); break;
				case Axes.Y: transform.position = new Vector3(transform.position.x, value, transform.position.z); break;
				case Axes.Z: transform.position = new Vector3(transform.position.x, transform.position.y, value); break;
				default: BriletiaLogger.LogWarningFormat(transform, "Can't set Position for axis {0}. Please use X, Y or Z.", axis.ToString()); break;
			}
		}
		
		public static void SetLocalPosition(this Transform transform, Axes axis, float value)
		{
			switch(axis)
			{
				case Axes.X: transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z); break;
				case Axes.Y: transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z); break;
				case Axes.Z: transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value); break;
				default: BriletiaLogger.LogWarningFormat(transform, "Can't set LocalPosition for axis {0}. Please use X, Y or Z.", axis.ToString()); break;
			}
		}
		
		public static void SetRotation(this Transform transform, Axes axis, float degrees)
		{
			switch(axis)
			{
				// The untouched angles are read back from eulerAngles, which Unity reports in
				// 0..360 and may express as a different equivalent triple from the one originally
				// set.
				case Axes.X: transform.rotation = Quaternion.Euler(degrees, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z); break;
				case Axes.Y: transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, degrees, transform.rotation.eulerAngles.z); break;
				case Axes.Z: transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, degrees); break;
				default: BriletiaLogger.LogWarningFormat(transform, "Can't set Rotation for axis {0}. Please use X, Y or Z.", axis.ToString()); break;
			}
		}
		
		public static void SetLocalRotation(this Transform transform, Axes axis, float degrees)
		{
			switch(axis)
			{
				// Same approach as SetRotation, but relative to the parent through localRotation.
				case Axes.X: transform.localRotation = Quaternion.Euler(degrees, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z); break;
				case Axes.Y: transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, degrees, transform.localRotation.eulerAngles.z); break;
				case Axes.Z: transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, degrees); break;
				default: BriletiaLogger.LogWarningFormat(transform, "Can't set LocalRotation for axis {0}. Please use X, Y or Z.", axis.ToString()); break;
			}
		}

		public static void SetLocalScale(this Transform transform, Axes axis, float value)
		{
			switch(axis)
			{
				// Scale is always local here, since Unity's lossy world scale cannot be assigned
				// directly.
				case Axes.X: transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); break;
				case Axes.Y: transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); break;
				case Axes.Z: transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, value); break;
				default: BriletiaLogger.LogWarningFormat(transform, "Can't set LocalScale for axis {0}. Please use X, Y or Z.", axis.ToString()); break;
			}
		}
	}
}
