/*
 * Serializable pair of int bounds with the same ordering rules as FloatRange: constructors swap
 * reversed bounds, setters clamp against the other bound, and serialization raises a Max below
 * Min.
 */
using System;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Attributes
{
	[Serializable]
	public struct IntRange : ISerializationCallbackReceiver
	{
		public int Min { get => _min; set => _min = Mathf.Clamp(value, int.MinValue, _max); }
		public int Max { get => _max; set => _max = Mathf.Clamp(value, _min, int.MaxValue); }

		public static IntRange One => new IntRange(1);
		public static IntRange Two => new IntRange(2);
		public static IntRange Ten => new IntRange(10);
		public static IntRange OneHundred => new IntRange(100);
		public static IntRange EightBit => new IntRange(255);
		public static IntRange ThreeHundredSixty => new IntRange(360);

		[SerializeField]
		private int _min;
		[SerializeField]
		private int _max;
		
		
		public IntRange(int max) : this(0, max) {}
		
		public IntRange(int min, int max)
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
		
		/// <summary>
		/// Unity's int Random.Range excludes its upper bound, so inclusive adds 1 to it; (0, 10)
		/// returns 0..10, or 0..9 when inclusive is false.
		/// </summary>
		public int GetRandom(bool inclusive = true)
		{
			int inclusiveOffset = inclusive ? 1 : 0;
			return UnityEngine.Random.Range(_min, _max + inclusiveOffset);
		}
		
		public int Clamp(int value)
		{
			return Mathf.Clamp(value, _min, _max);
		}
		
		public int Lerp(float t, InterpolationTypes type = InterpolationTypes.Linear)
		{
			// The eased float is rounded to the nearest int. With (0, 10), t 0.36 on the linear
			// curve gives 3.6, which rounds to 4.
			return BriletiaMath.Lerp(_min, _max, t, type, IntRounding.Regular);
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
