/*
 * Lets a parameterless VoidCallable serve as a Unity GUI.WindowFunction, which is called with an
 * int window ID.
 */
using UnityEngine;

namespace CompilerGenerated
{
	[System.Serializable]
	internal sealed class WindowFunctionAdapter
	{
		protected VoidCallable callable;

		public WindowFunctionAdapter (VoidCallable from)
		{
			callable = from;
		}

		/// <summary>
		/// The window ID is ignored, so the wrapped callable cannot tell windows apart.
		/// </summary>
		public void Invoke (int windowID)
		{
			callable.Invoke ();
		}

		/// <summary>
		/// Wraps the callable in a new adapter and returns its bound Invoke as the delegate.
		/// </summary>
		public static GUI.WindowFunction Adapt (VoidCallable from)
		{
			return new GUI.WindowFunction (new WindowFunctionAdapter (from).Invoke);
		}
	}
}
