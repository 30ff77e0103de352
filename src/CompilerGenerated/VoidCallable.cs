namespace CompilerGenerated
{
	/// <summary>
	/// A parameterless window function, as WindowFunctionAdapter holds it.
	/// </summary>
	internal delegate void VoidCallable ();
}
