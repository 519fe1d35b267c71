/*
 * Static debug helpers. A global debug switch logs timing data, hides the black curtain and
 * notifies subscribers. Scene scans find animators left outside the culling system, count active
 * 2D colliders, and count components with 2D physics callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cat.CatCulling;
using Cat.LogSystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DebugUtils
{
	public class GameCustomDebug
	{
		public static Action<bool> OnCustomDebugToggled;

		public static bool CustomDebugEnabled
		{
			get { return _customDebugEnabled; }
			// Every assignment runs these steps, even when the value does not change, and needs
			// the GameManager to exist.
			set
			{
				_customDebugEnabled = value;
				
				Log.Error("CustomDebugToggled:{0} RealTimeSinceStartup:{1} Time:{2} DeltaTime:{3}", _customDebugEnabled, Time.realtimeSinceStartup, Time.time, Time.deltaTime);

				Singleton<GameManager>.instance.UIManager.HideBlackCourtain(0);

				if (OnCustomDebugToggled != null)
					OnCustomDebugToggled.Invoke(_customDebugEnabled);
			}
		}

		private static bool _customDebugEnabled;

		private static readonly CatLog<GameCustomDebug> Log = new CatLog<GameCustomDebug>();
		
		public static void PrintAllNotCullableAnimators()
		{
			int count = 0;
			var allAnimators = Object.FindObjectsOfType<Animator>();
			// Animators set to CullCompletely already stop when unseen, so only the others are
			// checked for a CullableMonobehaviour on the same GameObject.
			var allNotCulling = allAnimators.Where(o => o.cullingMode != AnimatorCullingMode.CullCompletely);
			foreach (var anim in allNotCulling)
			{
				//try to search CullableMonobehaviour 
				var cullable = anim.gameObject.GetComponent<CullableMonobehaviour>();
				if (!cullable)
				{
					// Passing the GameObject as context lets the Console entry select it.
					Debug.Log("Not cullable animator:" + anim.name, anim.gameObject);
					count++;
				}
			}
		}
		
		public static void PrintAllColliders()
		{
			int count = 0;
			var allColliders = Object.FindObjectsOfType<Collider2D>();
			foreach (var col in allColliders)
			{
				if (col.isActiveAndEnabled)
				{
					count++;
				}
			}
		}
		
		public static void PrintAllComponentsWithPhysicsImplementations()
		{
			List<Type> types = new List<Type>();
			
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (var ass in assemblies)
			{
				var tyeps = ass.GetTypes();
				foreach (var type in tyeps)
				{
					// Only types whose name contains Collider2D are inspected. GetMethods here
					// lists public methods, and any method name containing OnCollision or
					// OnTrigger marks the type.
					if (!type.Name.Contains("Collider2D"))
						continue;

					//fast custom search if contains OnCollision or OnTrigger messages
					var methods = type.GetMethods();
					foreach (var method in methods)
					{
						if (method.Name.Contains("OnCollision") || method.Name.Contains("OnTrigger"))
						{
							if (!types.Contains(type))
							{
								types.Add(type);
								break;
							}
						}
					}
				}
			}
			
			// this loop is only for debug
			int count = 0;
			var allObjects = Object.FindObjectsOfType<GameObject>();
			foreach (var go in allObjects)
			{
				foreach (var type in types)
				{
					// Adds one count for each matching type found on each GameObject.
					var component = go.GetComponent(type);
					if (component != null)
					{
						count++;
					}
				}
			}
		}
	}
}
