/*
 * Serializable pair of float bounds that keeps Min no greater than Max. The constructors swap
 * reversed bounds, each setter clamps against the other bound, and before serialization a Max
 * below Min is raised to Min. GetRandom, Clamp and Lerp all read the same two fields.
 */
using System;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Attributes
{
	[Serializable]
	public struct FloatRange : ISerializationCallbackReceiver
	{
		/// <summary>
		/// A Min set above the current Max is stored as Max; for example, with Max 5, setting Min
		/// to 8 leaves Min at 5.
		/// </summary>
		public float Min { get => _min; set => _min = Mathf.Clamp(value, float.MinValue, _max); }
		public float Max { get => _max; set => _max = Mathf.Clamp(value, _min, float.MaxValue); }

		public static FloatRange One => new FloatRange(1);
		public static FloatRange Two => new FloatRange(2);
		public static FloatRange Ten => new FloatRange(10);
		public static FloatRange OneHundred => new FloatRange(100);
		public static FloatRange ThreeHundredSixty => new FloatRange(360);

		[SerializeField]
		private float _min;
		[SerializeField]
		private float _max;
		
		
		public FloatRange(float max) : this(0f, max) {}
		
		/// <summary>
		/// Reversed bounds are swapped, so (10, 2) gives Min 2 and Max 10.
		/// </summary>
		public FloatRange(float min, float max)
		{
			if(min <= max)
			{
				this._min = min;
				this._max     = max;
			}
			else
			{
				this._min = max;
				this._max     = min;
			}
		}
		
		public float GetRandom()
		{
			return UnityEngine.Random.Range(_min, _max);
		}
		
		public float Clamp(float value)
		{
			return Mathf.Clamp(value, _min, _max);
		}
		
		public float Lerp(float t, InterpolationTypes type = InterpolationTypes.Linear)
		{
			return BriletiaMath.Lerp(_min, _max, t, type);
		}
		
		public void OnBeforeSerialize()
		{
			if(_max < _min)
				_max = _min;
		}
		
		public void OnAfterDeserialize()
		{
		}
	}
}
