/*
 * Serializable camera pose made of position, rotation and a field of view that CameraPositioner
 * applies only when it is zero or more. It can be built from a quaternion or from Euler angles and
 * prints all three values. It is equal to another setting when all three compare equal, using
 * Unity's == for the vector and the quaternion.
 */
using System;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Cameras
{
	[Serializable]
	public class CameraSetting : IFormattable, IEquatable<CameraSetting>
	{
		public Vector3 EulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		
		[Range(-1, 180)]
		public float fieldOfView = -1f;
		
		public CameraSetting(Vector3 position, Quaternion rotation, float fieldOfView)
		{
			this.position = position;
			this.rotation = rotation;
			this.fieldOfView = fieldOfView;
		}
		
		public CameraSetting(Vector3 position, Vector3 eulerAngles, float fieldOfView)
		{
			this.position = position;
			this.rotation = Quaternion.Euler(eulerAngles);
			this.fieldOfView = fieldOfView;
		}
		
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return string.Format("Pos: {0}, Rot: {1}, FOV: {2}", position, rotation, fieldOfView);
		}
		
		public bool Equals(CameraSetting other)
		{
			return position == other.position && rotation == other.rotation && fieldOfView == other.fieldOfView;
		}
	}
}
