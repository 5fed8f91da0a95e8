/*
 * Gives manager components a dispose pattern and one shared instance per type. The non-generic
 * base sends both Dispose() and the finalizer into the subclass's Dispose(bool). The generic layer
 * caches the first scene object of type T that it finds, or creates a new GameObject with T on it
 * when none exists.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Framework
{
	public abstract class ComponentSingleton : SerializedMonoBehaviour, IDisposable
	{
		protected abstract void Dispose(bool disposing);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ComponentSingleton()
		{
			Dispose(false);
		}
	}
	
	[DisallowMultipleComponent]
	public abstract class ComponentSingleton <T> : ComponentSingleton where T : ComponentSingleton<T>
	{
		private static T instance = null;
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					var objs = FindObjectsOfType(typeof (T));
					if (objs.Length == 0)
					{
						GameObject obj = new GameObject();
						instance = obj.AddComponent<T>();
						obj.name = "~" + typeof(T).Name;
					}
					else
					{
						instance = (T) objs[0];
						// Extra copies only log an error. The first one found is kept, and the
						// others stay alive.
						if (objs.Length > 1)
						{
							Debug.LogError ("Something went wrong - there should never be more than one instance of " + typeof(T));
						}
					}
				}
				return instance;
			}
		}

		protected void DontDestroyOnLoad()
		{
			UnityEngine.Object.DontDestroyOnLoad(Instance.gameObject);
		}

		protected virtual void OnApplicationQuit() {
			DestroyImmediate(this);
		}
	}
}
