using UnityEngine;

namespace Briletia
{
	/// <summary>
	/// A ScriptableObject with one shared instance, created on first use.
	/// </summary>
	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
					_instance = CreateInstance<T>();
				return _instance;
			}
		}
	}
}
