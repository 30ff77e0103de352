// Small working replacement of the UnityScript runtime: Boo.Lang.Runtime.RuntimeServices, the string concatenation and equality that compiled UnityScript calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's + on strings: a null operand adds nothing, any other object adds its ToString().
		public static string op_Addition (string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition (string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition (object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// UnityScript's ==: never throws on null, and numbers of different types compare by value (1 == 1.0f).
		public static bool EqualityOperator (object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			// The other side's Equals(null) is asked, so an object that counts itself null (a destroyed engine object) equals null.
			if (lhs == null)
				return rhs.Equals(null);
			if (rhs == null)
				return lhs.Equals(null);
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (IsIntegral(lhs) && IsIntegral(rhs))
					return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			}
			return lhs.Equals(rhs);
		}

		private static bool IsNumber (object value)
		{
			return IsIntegral(value) || value is float || value is double || value is decimal;
		}

		private static bool IsIntegral (object value)
		{
			return value is sbyte || value is byte || value is short || value is ushort
				|| value is int || value is uint || value is long || value is ulong;
		}
	}
}
