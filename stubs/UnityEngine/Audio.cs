// Stand-in for Unity's engine: audio sources, clips and listeners (no sound is made).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>
		/// The length from a WAV file's format and data chunks.
		/// </summary>
		internal static AudioClip FromWav(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			int byteRate = 0, dataSize = 0;
			for (int i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(bytes, i, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(bytes, i + 16);
				else if (id == "data")
					dataSize = BitConverter.ToInt32(bytes, i + 4);
			}
			return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
		}
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>
	/// Playing prints one line; the source plays on in game time until its delay and the rest of
	/// its clip at its pitch have passed, or for as long as it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panStereo;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode;
		public float pitch = 1f;
		public bool loop;
		public bool bypassEffects;
		public bool playOnAwake = true;
		public Audio.AudioMixerGroup outputAudioMixerGroup;

		float _time, _delay;

		public float time { get => _time; set => _time = value; }
		public bool isPlaying { get; private set; }

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float delay)
		{
			if (clip == null)
				return;
			_delay = delay;
			isPlaying = true;
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "{0} plays {1} (volume {2:0.##}, pitch {3:0.##}, pan {4:0.##}, delay {5:0.##})",
				name, clip.name, volume, pitch, panStereo, delay));
		}

		internal void Advance(float deltaTime)
		{
			if (!isPlaying)
				return;
			_delay -= deltaTime;
			if (_delay > 0)
				return;
			_time += -_delay * Math.Abs(pitch);
			_delay = 0;
			if (_time < clip.length)
				return;
			if (loop)
				_time = clip.length > 0 ? _time % clip.length : 0;
			else
			{
				isPlaying = false;
				_time = 0;
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
