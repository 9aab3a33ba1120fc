/*
 * Accumulates frame time toward a Duration; Tick adds Time.deltaTime and reports completion.
 */
using UnityEngine;

[System.Serializable]
public class timer
{
		public float Duration;
		public float Elapsed;

		public bool Done => Elapsed >= Duration;
		public float Progress => Elapsed / Duration;

		public bool Tick()
		{
				Elapsed += Time.deltaTime;
				return Done;
		}

		public void Restart() => Elapsed = 0f;
}
