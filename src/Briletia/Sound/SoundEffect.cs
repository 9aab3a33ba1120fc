/*
 * Describes one configurable sound as a serialized sound id plus optional per-field overrides. It
 * turns these into a resolved playback snapshot that is handed to SoundManager. Play builds a Data
 * from this effect, an optional origin transform and optional CustomOverwrite values, then passes
 * it to SoundManager.Instance.Play. Data resolves each value in layers: the SoundSetting looked up
 * for _type supplies defaults, this effect's override flags replace them, and a CustomOverwrite
 * replaces those again. Work that needs the chosen AudioSource, such as placing it or bending its
 * pitch, is deferred in SourceReadyCallback, which the manager invokes before starting playback.
 */
using UnityEngine;
using System;

namespace Briletia.Sound
{
	[Serializable]
	public class SoundEffect
	{
		#region Fields

		/// <summary>
		/// The id of the sound.
		/// </summary>
		[SerializeField] private Sounds _type;

		[SerializeField, HideInInspector] private bool _showOverrides = false;
		
		// Volume
		[SerializeField, HideInInspector] private bool _overrideVolume;
		[SerializeField, HideInInspector] private float _volume = 1f;

		// Delay
		[SerializeField, HideInInspector] private bool _overrideDelay;
		[SerializeField, HideInInspector] private float _delay = 0f;

		// Time Offset
		[SerializeField, HideInInspector] private bool _overrideTimeOffset;
		[SerializeField, HideInInspector] private float _timeOffset = 0f;

		// Pan
		[SerializeField] private bool _overridePanningMode = false;
		/// <summary>
		/// The pan, stereo-spread, spatial-blend and rolloff overrides below take effect only when
		/// _overridePanningMode is also set; otherwise Data reads those values from the
		/// SoundSetting even if their own flag is on.
		/// </summary>
		[SerializeField, HideInInspector] private PanningModes _panningMode = PanningModes.Stereo;

		[SerializeField] private bool _overrideStaticPan = false;
		[SerializeField, HideInInspector] private float _staticPan = 0f;

		[SerializeField] private bool _overrideStereoSpread = false;
		[SerializeField, HideInInspector] private float _stereoSpread = 1f;

		[SerializeField] private bool _overrideSpatialBlend = false;
		[SerializeField, HideInInspector] private float _spatialBlend = 1f;

		[SerializeField] private bool _overrideAudioRolloff = false;
		[SerializeField, HideInInspector] private AudioRolloffMode _audioRolloff = AudioRolloffMode.Logarithmic;

		// Pitch
		[SerializeField, HideInInspector] private bool _overridePitchModulation = false;
		/// <summary>
		/// In the same way, the static, start, end, min and max pitch overrides below only count
		/// when _overridePitchModulation is set.
		/// </summary>
		[SerializeField, HideInInspector] private PitchModulations _pitchModulation = PitchModulations.None;

		// Static
		[SerializeField, HideInInspector] private bool _overrideStaticPitch;
		[SerializeField, HideInInspector] private float _staticPitch = 1f;

		// Continuous
		[SerializeField, HideInInspector] private bool _overrideStartPitch;
		[SerializeField, HideInInspector] private float _startPitch = 1f;
		[SerializeField, HideInInspector] private bool _overrideEndPitch;
		[SerializeField, HideInInspector] private float _endPitch = 1.5f;

		// Random
		[SerializeField, HideInInspector] private bool _overrideMinPitch;
		[SerializeField, HideInInspector] private float _minPitch = 0.8f;
		[SerializeField, HideInInspector] private bool _overrideMaxPitch;
		[SerializeField, HideInInspector] private float _maxPitch = 1.2f;

		#endregion


		/// <summary>
		/// Resolved, read-only parameters for one playback; every setter is private, so the values
		/// are fixed once a constructor finishes.
		/// </summary>
		public class Data
		{
			public SoundSetting Setting { get; private set; }
			public AudioClip Clip { get { return Setting.Clip; } }
			
			public float Volume { get; private set; }
			public float Delay { get; private set; }
			public float TimeOffset { get; private set; }
			
			public PanningModes PanningMode { get; private set; }
			public float Pan { get; private set; }
			public float SpatialBlend { get; private set; }
			public AudioRolloffMode AudioRolloff { get; private set; }
			
			public PitchModulations PitchModulation { get; private set; }
			public float Pitch { get; private set; }

			public bool Loop { get; private set; }
			public bool BypassEffects { get; private set; }

			/// <summary>
			/// Multicast delegate built up by the constructors; it stays null when neither Spatial
			/// panning nor Continuous pitch is chosen, and SoundManager checks for that before
			/// calling it.
			/// </summary>
			public Action<AudioSource> SourceReadyCallback { get; private set; }


			#region Constructors

			/// <summary>
			/// Resolves every property from the effect and its SoundSetting; origin is only read
			/// for Stereo and Spatial panning.
			/// </summary>
			public Data(SoundEffect effect, Transform origin)
			{
				// Get standard settings
				Setting = SingletonScriptableObject<SoundSettingsMapper>.Instance.GetSoundSetting(effect._type);
				// With no SoundSetting for _type, every other property keeps its default, and
				// SoundManager.Play skips this data because Setting is null.
				if (Setting == null) return;

				// Set final sound parameters
				Volume = effect._overrideVolume ? effect._volume : Setting.Volume;
				Delay = effect._overrideDelay ? effect._delay : Setting.Delay;
				TimeOffset = effect._overrideTimeOffset ? effect._timeOffset : Setting.TimeOffset;
			
				// Setup positioning
				PanningMode = effect._overridePanningMode ? effect._panningMode : Setting.PanningMode;

				switch (PanningMode)
				{
					case PanningModes.Fixed:
						Pan = effect._overridePanningMode && effect._overrideStaticPan ?
							effect._staticPan :
							Setting.StaticPan;
						SpatialBlend = 0f;
						break;

					case PanningModes.Stereo:
						Pan = 0f;
						if (origin != null)
						{
							float panSpread = effect._overridePanningMode && effect._overrideStereoSpread ?
								effect._stereoSpread :
								Setting.StereoSpread;
							
							// The base pan from GetStereoPan lies in -1..1, and the spread scales
							// it before clamping; for example, a base of 0.5 with spread 3 gives
							// 1.5, which is clamped to 1.
							Pan = Mathf.Clamp(SoundManager.Instance.GetStereoPan(origin.position) * panSpread, -1f, 1f);
						}
						SpatialBlend = 0f;
						break;

					case PanningModes.Spatial:
						Pan = 0f;
						SpatialBlend = effect._overridePanningMode && effect._overrideSpatialBlend ?
							effect._spatialBlend :
							Setting.SpatialBlend;
						AudioRolloff = effect._overridePanningMode && effect._overrideAudioRolloff ?
							effect._audioRolloff :
							Setting.AudioRolloff;

						// The AudioSource is only known once SoundManager picks one, so
						// positioning is deferred; the lambda captures origin, which may be null.
						SourceReadyCallback += (AudioSource src) => PositionAudioSource(src, origin);
						break;
				}
			
			
				// Setup Pitch Modulation
				PitchModulation = effect._overridePitchModulation ? effect._pitchModulation : Setting.PitchModulation;

				switch (PitchModulation)
				{
					case PitchModulations.None:
						Pitch = 1f;
						break;

					case PitchModulations.Static:
						Pitch = effect._overridePitchModulation && effect._overrideStaticPitch ?
							effect._staticPitch :
							Setting.StaticPitch;
						break;

					case PitchModulations.Continuous:
						Pitch = effect._overridePitchModulation && effect._overrideStartPitch ?
							effect._startPitch :
							Setting.StartPitch;
						float endPitch = effect._overridePitchModulation && effect._overrideEndPitch ?
							effect._endPitch :
							Setting.EndPitch;

						// The start pitch is applied directly and endPitch is reached through a
						// coroutine; the mode is read again when the callback runs, so a later
						// change of PitchModulation disables the ramp.
						SourceReadyCallback += (AudioSource src) => { if (PitchModulation == PitchModulations.Continuous) SoundManager.Instance.ChangePitchOverTime(src, endPitch); };
						break;

					case PitchModulations.Random:
						float minPitch = effect._overridePitchModulation && effect._overrideMinPitch ?
							effect._minPitch :
							Setting.MinPitch;
						float maxPitch = effect._overridePitchModulation && effect._overrideMaxPitch ?
							effect._maxPitch :
							Setting.MaxPitch;

						// Picks one pitch per playback, for example between 0.8 and 1.2 with the
						// field defaults; for floats UnityEngine.Random.Range includes both ends.
						Pitch = UnityEngine.Random.Range(minPitch, maxPitch);
						break;
				}

				// Setup other options
				Loop = Setting.Loop;
				BypassEffects = Setting.BypassEffects;
			}

			/// <summary>
			/// Runs the base resolution first, then applies each non-null overwrite field on top,
			/// so an overwrite wins over both the effect's overrides and the SoundSetting;
			/// overwrite itself must not be null.
			/// </summary>
			public Data(SoundEffect effect, CustomOverwrite overwrite, Transform origin)
				: this(effect, origin)
			{
				if (overwrite.Volume.HasValue)
					Volume = overwrite.Volume.Value;
				
				if (overwrite.Delay.HasValue)
					Delay = overwrite.Delay.Value;
				
				if (overwrite.TimeOffset.HasValue)
					TimeOffset = overwrite.TimeOffset.Value;

				if (overwrite.Loop.HasValue)
					Loop = overwrite.Loop.Value;

				if (overwrite.BypassEffects.HasValue)
					BypassEffects = overwrite.BypassEffects.Value;

				if (overwrite.Pan.HasValue)
				{
					// A fixed pan forces Fixed mode with no spatial blend, unless one is overwritten
					// below; any spatial callback added earlier still places the source.
					PanningMode = PanningModes.Fixed;
					Pan = overwrite.Pan.Value;
					SpatialBlend = 0f;
				}

				if (overwrite.SpatialBlend.HasValue)
					SpatialBlend = overwrite.SpatialBlend.Value;

				if (overwrite.Pitch.HasValue)
				{
					// A fixed pitch forces Static mode, so a Continuous pitch callback added
					// earlier no longer bends the pitch.
					PitchModulation = PitchModulations.Static;
					Pitch = overwrite.Pitch.Value;
				}
			}

			#endregion


			/// <summary>
			/// A pooled source keeps its last position between uses, so the position is set again
			/// on every spatial playback.
			/// </summary>
			private void PositionAudioSource(AudioSource source, Transform origin)
			{
				if (origin == null)
					source.transform.localPosition = Vector3.zero;
				else
					source.transform.position = origin.position;
			}
		}


		/// <summary>
		/// Per-call replacements for Data values; a null field keeps the value resolved from the
		/// effect and its SoundSetting.
		/// </summary>
		public class CustomOverwrite
		{
			public float? Volume;
			public float? Delay;
			public float? TimeOffset;
			public bool? Loop;
			public bool? BypassEffects;
			public float? Pan;
			public float? SpatialBlend;
			public float? Pitch;
		}


		private void Awake()
		{
		}

		public void Play()
		{
			// A null origin gives centred stereo and places spatial sources at the manager's
			// position.
			Play(null);
		}
		/// <summary>
		/// Builds fresh data on each call, so Random pitch and stereo pan are evaluated again for
		/// every playback.
		/// </summary>
		public void Play(Transform origin)
		{
			Data data = new Data(this, origin);
			SoundManager.Instance.Play(data);
		}

		public void Play(Transform origin, CustomOverwrite overwrite)
		{
			Data data = new Data(this, overwrite, origin);
			SoundManager.Instance.Play(data);
		}
	}
}
