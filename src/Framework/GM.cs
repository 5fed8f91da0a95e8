/*
 * Keeps a global registry of manager objects, keyed by their runtime type. Awake marks the GM
 * object to survive scene loads and registers every manager set in the inspector. Other code then
 * fetches a manager with Get<T>, which throws if nothing was registered under exactly T.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Framework
{
	public class GM : ComponentSingleton<GM>
	{
		[OdinSerialize]
		private IManager[] managers = new IManager[0];
		private static Dictionary<Type, IManager> m_managers = new Dictionary<Type, IManager>();
		
		public static void Register(IManager p_manager, Transform p_transform = null)
		{
			// Registering the same type again replaces the earlier entry. Lookup matches the exact
			// runtime type, so asking for a base class or interface finds nothing.
			m_managers[p_manager.GetType()] = p_manager;

			if (p_transform != null)
			{
				p_transform.SetParent(GM.Instance.transform);
			}
		}

		public static T Get<T>() where T : IManager
		{
			Type type = typeof(T);
			if(m_managers.ContainsKey(type)) {
				return (T) m_managers[type];
			}
			throw new Exception("GM.Get<" + typeof(T).FullName +"> don't Contains such Manager registered");
		}
        
		private void Awake ()
		{
			DontDestroyOnLoad();
			
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers[i] != null)
				{
					try
					{
						Register(managers[i], null);
					}
					catch (Exception e)
					{
						Debug.LogException(e, this);
					}
				}
			}
		}

		#region Boilerplate
		protected override void Dispose(bool disposing)
		{
			if (disposing && managers != null)
			{
				for (int i = 0; i < managers.Length; i++)
				{
					if (managers[i] != null)
					{
						try
						{
							managers[i].Dispose();
						}
						catch (Exception e)
						{
							Debug.LogException(e, this);
						}
					}
				}
			}
		}
		#endregion
	}
}
