/*
 * Maps each Sounds value to a SoundSetting asset loaded from the Resources folder SoundSettings,
 * held in a singleton ScriptableObject. Scan rebuilds the map, and GetSoundSetting runs it lazily
 * whenever the map is null.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Sound
{
	[CreateAssetMenu(fileName = "SoundSettingsMapper", menuName = "Briletia/Sound/SoundSettingsMapper", order = 1)]
	public class SoundSettingsMapper : SingletonScriptableObject<SoundSettingsMapper>
	{
		[SerializeField, HideInInspector]
		private Dictionary<Sounds, SoundSetting> _settings;

		public Dictionary<Sounds, SoundSetting> Settings { get { return _settings; } }

		private void Awake()
		{
			Scan();
		}

		#region Methods

		public SoundSetting GetSoundSetting(Sounds sound)
		{
			// The map may still be null if Awake has not run, so it is built on the first lookup.
			if (_settings == null)
				Scan();
				
			if (!_settings.ContainsKey(sound))
			{
				// A missing entry returns null, which callers treat as nothing to play; the error
				// is only logged in play mode.
				if (Application.isPlaying)
					BriletiaLogger.LogErrorFormat(this, "No SoundSetting defined for type '{0}'", sound);

				return null;
			}
			else
				return _settings[sound];
		}

		public void Scan()
		{
			// Get all settings
			SoundSetting[] soundSettings = Resources.LoadAll<SoundSetting>("SoundSettings/");

			_settings = new Dictionary<Sounds, SoundSetting>();

			// Map sounds to their settings
			foreach (SoundSetting setting in soundSettings)
			{
				// The first setting loaded for a type wins; later ones with the same type are
				// logged and ignored.
				if (_settings.ContainsKey(setting.Type))
				{
					BriletiaLogger.LogErrorFormat(
						this,
						"Skipping setting '{0}' because of duplicate type '{1}'.",
						setting.name,
						setting.Type);
				}
				else
					_settings.Add(setting.Type, setting);
			}
		}

		#endregion
	}
}
