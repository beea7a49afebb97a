/*
 * Registers the static sqrt method, which forwards to Mathf.Sqrt, as the Lua function sqrt when
 * Start runs.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem.Examples {
	/// <summary>
	/// An example of using Lua.RegisterFunction.
	/// </summary>
	public class LuaExample : MonoBehaviour {
	
		void Start () {
			Lua.RegisterFunction("sqrt", null, typeof(LuaExample).GetMethod("sqrt", new System.Type[] { typeof(float) }));
		}

		public static float sqrt(float x) {
			return Mathf.Sqrt(x);
		}

	}

}
