/*
 * Holds one CameraSetting and hands it to a CameraPositioner as a timed transition, by default
 * each time the component is enabled. If no positioner is assigned, it takes the one on the main
 * camera, both on editor validation and on Awake. transitionStarted fires right after the request
 * is made. transitionFinished is passed on as the positioner's callback, so it fires at the end of
 * a timed transition but not when the duration is zero or less.
 */
using Briletia.Helpers;
using UnityEngine;

namespace Briletia.Cameras
{
	public class CameraSettingApplier : MonoBehaviour
	{
		public System.Action transitionStarted;
		public System.Action transitionFinished;
		public CameraPositioner CameraPositioner { get => _cameraPositioner; set => _cameraPositioner = value; }

		[SerializeField, Range(0f, 5f)]
		float _transitionDuration = 2f;
		
		[SerializeField]
		bool _transitionOnEnable = true;

		[SerializeField]
		CameraSetting _cameraSetting;

		[SerializeField, Space]
		CameraPositioner _cameraPositioner;
		
		
		void OnValidate()
		{
			LookForCameraPositioner();
		}
		
		void Awake()
		{
			LookForCameraPositioner();
		}
		
		void OnEnable()
		{
			if(_transitionOnEnable)
				Apply();
		}
		
		public void Apply()
		{
			Apply(_transitionDuration);
		}

		public void Apply(float duration)
		{
			if(_cameraPositioner == null)
				BriletiaLogger.LogError(this, "Can't apply transition, no CameraPositioner assigned!");

			else
			{
				_cameraPositioner.TransitionToSetting(_cameraSetting, duration, transitionFinished);
				transitionStarted?.Invoke();
			}
		}
		
		public void Set(CameraSetting setting)
		{
			_cameraSetting = setting;
		}
		
		public void LookForCameraPositioner()
		{
			if(_cameraPositioner == null)
				_cameraPositioner = Camera.main != null ? Camera.main.GetComponent<CameraPositioner>() : null;
		}
	}
}
