/*
 * Moves this camera's transform and field of view to a CameraSetting, either at once or by a
 * coroutine that eases over a duration. Stored settings are reached by index through CheckIndex,
 * which logs an error and turns the call into a no-op when the index is out of range. Each
 * transition first stops every coroutine on this component, so only the newest transition runs and
 * an interrupted one never invokes its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Briletia.Helpers;
using UnityEngine.Serialization;

namespace Briletia.Cameras
{
	[RequireComponent(typeof(Camera))]
	public class CameraPositioner : MonoBehaviour
	{
		[FormerlySerializedAs("_positions")] [SerializeField]
		private List<CameraSetting> _settings;

		Camera _camera;
		
		public int AddSetting(Transform transform, float fieldOfView = -1f)
		{
			return AddSetting(new CameraSetting(transform.position, transform.rotation, fieldOfView));
		}
		
		public int AddSetting(CameraSetting setting)
		{
			if(!_settings.Contains(setting))
				_settings.Add(setting);
			else BriletiaLogger.LogWarningFormat(this, "Won't add position, duplicate with: {0}", setting);
			// Contains and IndexOf compare with CameraSetting.Equals, so for a duplicate this
			// returns the index of the earlier equal entry.
			return _settings.IndexOf(setting);
		}

		public void SetSetting(int index)
		{
			if(!CheckIndex(index)) return;
			SetSetting(_settings[index]);
		}

		public void SetSetting(CameraSetting setting)
		{
			if(_camera == null) _camera = GetComponent<Camera>();
			transform.position = setting.position;
			transform.rotation = setting.rotation;
			if(setting.fieldOfView >= 0f) _camera.fieldOfView = setting.fieldOfView;
		}

		public void TransitionToSetting(int index, float duration, System.Action callback = null)
		{
			if(!CheckIndex(index)) return;
			TransitionToSetting(_settings[index], duration, callback);
		}

		public void TransitionToSetting(CameraSetting setting, float duration, System.Action callback = null)
		{
			StopAllCoroutines();
			if(_camera == null) _camera = GetComponent<Camera>();
			if(duration <= 0) SetSetting(setting);
			else StartCoroutine(TransitionToSettingRoutine(setting, duration, callback));
		}

		IEnumerator TransitionToSettingRoutine(CameraSetting setting, float duration, System.Action callback)
		{
			// Starting pose captured before the first yield, so the blend runs from where the
			// camera stood when the transition was requested.
			CameraSetting previousSetting = new CameraSetting(transform.position, transform.rotation.eulerAngles, _camera.fieldOfView);
			float startTime = Time.time;
			float t = 0f;
			
			yield return null;
			
			do
			{
				// ApplyLerp clamps to 1, so the loop ends on the first frame at or past the
				// duration. With duration 2 at elapsed 1, the Smoother curve gives t 0.5.
				t = BriletiaMath.ApplyLerp((Time.time-startTime)/duration, InterpolationTypes.Smoother);
				transform.position = Vector3.Lerp(previousSetting.position, setting.position, t);
				transform.rotation = Quaternion.Lerp(previousSetting.rotation, setting.rotation, t);
				// Field of view is only interpolated when the setting has one; -1 means unset.
				if(setting.fieldOfView >= 0f) _camera.fieldOfView = Mathf.Lerp(previousSetting.fieldOfView, setting.fieldOfView, t);
				yield return null;
			}
			while(t < 1f);
			
			callback?.Invoke();
		}
		
		bool CheckIndex(int index)
		{
			if(index < 0 || index >= _settings.Count)
			{
				BriletiaLogger.LogErrorFormat(this, "Can't load setting at index '{0}'. '{1}' has {2} stored settings.", index, name, _settings.Count);
				return false;
			}
			return true;
		}
	}
}
