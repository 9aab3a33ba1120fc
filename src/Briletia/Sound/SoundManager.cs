/*
 * Plays sounds through a growing pool of AudioSource children of a single persistent manager
 * object. Awake registers the static Instance, pre-creates _audioSourceStartAmount sources and
 * caches the main camera's AudioListener, which GetStereoPan measures against. Both Play overloads
 * take the first source that is not playing, or add a new one, copy parameters onto it and start
 * it. Nothing plays while SoundMuted is set. Continuous pitch ramps run as coroutines on this
 * component.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Briletia.Sound
{
	public class SoundManager : MonoBehaviour
	{
		#region Fields

		public static SoundManager Instance;

		[SerializeField] private SoundSettingsMapper _settingsMapper;
		[SerializeField] private AudioMixerGroup _mixer;

		[SerializeField, Range(0, 20)] private int _audioSourceStartAmount = 0;
		
		private List<AudioSource> _sources;
		private AudioListener _listener;

		private const float MIN_PAN_X = -20f;
		private const float MAX_PAN_X = 20f;

		#endregion


		public bool SoundMuted { get; set; }

		/// <summary>
		/// The pool only grows: a new source is added whenever all existing ones are playing, and
		/// none are ever removed.
		/// </summary>
		private AudioSource FirstFreeSource
		{
			get
			{
				return _sources.FirstOrDefault(s => !s.isPlaying) ??
					AddNewAudioSource();
			}
		}
		

		#region MonoBehaviour

		private void Awake()
		{
			if (Instance == null)
				Instance = this;
			else
				Destroy(gameObject);
			
			DontDestroyOnLoad(gameObject);

			_sources = new List<AudioSource>();

			for (int i = 0; i < _audioSourceStartAmount; i++)
				AddNewAudioSource();

			_listener = Camera.main.GetComponent<AudioListener>();
		}

		#endregion

		#region Methods

		public void Play(SoundEffect.Data effectData)
		{
			// The ready callback runs after all fields are copied and before playback starts, so a
			// pitch ramp captures the start pitch and time offset set here.
			if (effectData.Setting == null || SoundMuted) return;

			AudioSource source = FirstFreeSource;

			source.clip = effectData.Clip;
			
			source.volume = effectData.Volume;

			source.panStereo = effectData.Pan;
			source.spatialBlend = effectData.SpatialBlend;
			source.rolloffMode = effectData.AudioRolloff;
			
			source.pitch = effectData.Pitch;
			source.time = effectData.TimeOffset;

			source.loop = effectData.Loop;
			source.bypassEffects = effectData.BypassEffects;

			if (effectData.SourceReadyCallback != null)
				effectData.SourceReadyCallback(source);

			// Start clip after delay
			if (effectData.Delay > 0f)
				source.PlayDelayed(effectData.Delay);
			else
				source.Play();
		}

		public void Play(
			AudioClip sound, float delay = 0f, float volume = 1f, float pitchShiftRange = 0f)
		{
			if (sound == null || SoundMuted) return;

			AudioSource source = FirstFreeSource;

			source.clip = sound;
			source.volume = volume;
			source.panStereo = 0f;
			source.spatialBlend = 0f;
			source.loop = false;
			source.bypassEffects = false;
			source.transform.localPosition = Vector3.zero;
			// For example, pitchShiftRange 0.1 gives a pitch between 0.9 and 1.1, while the
			// default 0 keeps it at exactly 1.
			source.pitch = 1f + UnityEngine.Random.Range(-pitchShiftRange, pitchShiftRange);
		
			// Start clip after delay
			if (delay == 0f)
				source.Play();
			else
				source.PlayDelayed(delay);
		}
		
		public float GetStereoPan(Vector3 position)
		{
			// Only the horizontal offset counts; for example, a position 10 units right of the
			// listener gives InverseLerp 0.75, which maps to 0.5, and anything beyond ±20
			// saturates at ±1.
			float posX = position.x - _listener.transform.position.x;

			float normalizedPosX = Mathf.InverseLerp(MIN_PAN_X, MAX_PAN_X, posX);

			return Mathf.Clamp01(normalizedPosX) * 2f - 1f;
		}

		#endregion

		#region Pitch Changing

		private IEnumerator PitchOverTimeRoutine(AudioSource source, float endPitch)
		{
			float startPitch = source.pitch;
			float timeOffset = source.time;
			float clipLength = source.clip.length - timeOffset;

			while (!source.isPlaying) yield return null;

			float t = 0f;
			// Stops when playback ends or t reaches 1, leaving the last interpolated pitch on the
			// source.
			while (t < 1f && source.isPlaying)
			{
				// Example: a 4 s clip started at 1 s has clipLength 3, so at time 2.5 t is 0.5.
				t = (source.time - timeOffset) / clipLength;
				source.pitch = Mathf.Lerp(startPitch, endPitch, t);
				
				yield return null;
			}
		}

		#endregion


		private AudioSource AddNewAudioSource()
		{
			// Parenting with worldPositionStays false keeps the new object at the manager's
			// position; the name suffix is the pool index, for example AudioSource_03.
			GameObject sourceGO = new GameObject("AudioSource_" + _sources.Count.ToString("D2"));
			sourceGO.transform.SetParent(transform, false);

			AudioSource audioSource = sourceGO.AddComponent<AudioSource>();
			audioSource.outputAudioMixerGroup = _mixer;
			audioSource.playOnAwake = false;
		
			_sources.Add(audioSource);

			return audioSource;
		}

		public void ChangePitchOverTime(AudioSource source, float endPitch)
		{
			StartCoroutine(PitchOverTimeRoutine(source, endPitch));
		}
	}
}
