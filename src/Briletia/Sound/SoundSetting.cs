using UnityEngine;

namespace Briletia.Sound
{
    /// <summary>
    /// ScriptableObject asset used to hold all unique settings related to a single sound.
    /// </summary>
    [CreateAssetMenu(fileName = "MySoundSetting", menuName = "Briletia/Sound/SoundSetting", order = 1)]
    public class SoundSetting : ScriptableObject
    {
        /// <summary>
        /// The type of sound. Used by the sound manager to identify this setting
        /// and by sounds to identify their setting.
        /// </summary>
        [Header("Sound")]
        [SerializeField]
        private Sounds _type;
        /// <summary>
        /// Only getters are exposed here and below, so other code can read this shared asset's
        /// settings but cannot change them through these members.
        /// </summary>
        public Sounds Type { get { return _type; } }

        [SerializeField]
        private AudioClip _clip;
        public AudioClip Clip { get { return _clip; } }

        /// <summary>
        /// Adjusts base volume of sound. Alongside category volume,
        /// determines how audible this sound will be relative to
        /// other sounds in its category.
        /// </summary>
        [Header("Settings")]
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _volume = 1.0f;
        public float Volume { get { return _volume; } }
        
        /// <summary>
        /// Delays the sound for a set amount of seconds.
        /// </summary>
        [Range(0.0f, 120.0f)]
        [SerializeField]
        private float _delay = 0.0f;
        public float Delay { get { return _delay; } }

        /// <summary>
        /// Starts the playback at an offset of this value in seconds. This can
        /// be used to create a random effect when there are multiple instances
        /// of this sound playing.
        /// 
        /// See Random.Range for a way to setup an offset value.
        /// </summary>
        [Range(0.0f, 30.0f)]
        [SerializeField]
        private float _timeOffset = 0.0f;
        public float TimeOffset { get { return _timeOffset; } }

        /// <summary>
        /// Whether this sound should loop after it finishes playing.
        /// </summary>
        [Space]
        [SerializeField]
        private bool _loop = false;
        public bool Loop { get { return _loop; } }

        /// <summary>
        /// Determines whether this sound will be affected by 
        /// reverb zones and any other effects applied by audio filters.
        /// </summary>
        [SerializeField]
        private bool _bypassEffects = false;
        public bool BypassEffects { get { return _bypassEffects; } }

        /// <summary>
        /// How this sound will be placed in the stereo/3d field.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private PanningModes _panningMode = PanningModes.Stereo;
        /// <summary>
        /// The fields from here down are hidden from the default inspector and have no Range
        /// attribute, so nothing in this class limits their values.
        /// </summary>
        public PanningModes PanningMode { get { return _panningMode; } }

        /// <summary>
        /// When PanMode is set to fixed, determines stereo placement.
        /// Where -1 is left, and 1 is right.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _staticPan = 0.0f;
        public float StaticPan { get { return _staticPan; } }

        /// <summary>
        /// When PanMode is set to stereo, determines how far apart
        /// the left and right side spread.
        /// 0 is mono, 1 is stereo, and 2 reverses left and right.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _stereoSpread = 1.0f;
        public float StereoSpread { get { return _stereoSpread; } }

        /// <summary>
        /// When PanMode is set to spatial, determines how much
        /// 3d positioning affects this sound.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _spatialBlend = 1.0f;
        public float SpatialBlend { get { return _spatialBlend; } }

        /// <summary>
        /// Which volume curve to use when PanMode is set to spatial.
        /// Linear is recommended for script based audio usage.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private AudioRolloffMode _audioRolloff = AudioRolloffMode.Logarithmic;
        public AudioRolloffMode AudioRolloff { get { return _audioRolloff; } }

        /// <summary>
        /// How pitch of this sound will be changed over time.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private PitchModulations _pitchModulation;
        public PitchModulations PitchModulation { get { return _pitchModulation; } }

        /// <summary>
        /// When pitch modulation is set to static,
        /// determines the speed of playback.
        /// 0.5 produces a sound twice as low,
        /// 2.0 produces a sound twice as high.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _staticPitch = 1.0f;
        public float StaticPitch { get { return _staticPitch; } }

        /// <summary>
        /// When pitch modulation is set to continuous,
        /// determines pitch playback speed for first loop.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _startPitch = 1.0f;
        public float StartPitch { get { return _startPitch; } }

        /// <summary>
        /// When pitch modulation is set to continuous,
        /// determines the highest playback speed this sound will reach
        /// by the end of its playback. Playback speed will increase
        /// further for each loop.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _endPitch = 1.5f;
        public float EndPitch { get { return _endPitch; } }

        /// <summary>
        /// When pitch modulation is set to random,
        /// determines the lowest playback speed possible.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _minPitch = 0.8f;
        public float MinPitch { get { return _minPitch; } }

        /// <summary>
        /// When pitch modulation is set to random,
        /// determines the highest playback speed possible.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _maxPitch = 1.2f;
        public float MaxPitch { get { return _maxPitch; } }

        /// <summary>
        /// Used by the custom sound editor to output the
        /// current panning mode of this sound.
        /// </summary>
        public string GetCurrentPanString()
        {
            // The text starts with the enum member name, so renaming a PanningModes member changes
            // what the editor shows.
            string current = PanningMode.ToString();

            // Only the active mode's settings are appended. With the default fields this gives
            // "Stereo (Spread: 1)". A mode not listed below shows just its name.
            switch (PanningMode)
            {
                case PanningModes.Fixed:
                    // string.Format uses the current culture, so a pan of -0.5 may appear as
                    // "-0,5" on some machines.
                    current += string.Format(" ({0})", StaticPan);
                    break;
                case PanningModes.Stereo:
                    current += string.Format(" (Spread: {0})", StereoSpread);
                    break;
                case PanningModes.Spatial:
                    // With the default fields this reads "Spatial (Blend: 1, Rolloff:
                    // Logarithmic)".
                    current += string.Format(" (Blend: {0}, Rolloff: {1})", SpatialBlend, AudioRolloff.ToString());
                    break;
            }

            return current;
        }

        /// <summary>
        /// Used by the custom sound editor to output the
        /// current pitch modulation of this sound.
        /// </summary>
        public string GetCurrentPitchString()
        {
            // As with panning, this text depends on the PitchModulations member names.
            string current = PitchModulation.ToString();

            switch (PitchModulation)
            {
                // None has no settings of its own, so the result is just "None".
                case PitchModulations.None:
                    break;
                case PitchModulations.Static:
                    current += string.Format(" ({0})", StaticPitch);
                    break;
                case PitchModulations.Continuous:
                    // With the default fields this reads "Continuous (1 -> 1.5)".
                    current += string.Format(" ({0} -> {1})", StartPitch, EndPitch);
                    break;
                case PitchModulations.Random:
                    // With the default fields this reads "Random (0.8 - 1.2)", with the minimum
                    // printed first.
                    current += string.Format(" ({0} - {1})", MinPitch, MaxPitch);
                    break;
            }

            return current;
        }
    }
}
