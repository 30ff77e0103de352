// Plain stand-in of the Unity engine: MonoBehaviour, the base of the game's scripts, with coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Inactive() ? null : StandIn.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (Inactive()) return null;
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// If no method has this name, m is null and this line throws a NullReferenceException,
			// where Unity logs an error and starts nothing.
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return StandIn.StartRoutine(this, routine, methodName);
		}
		// As Unity: a coroutine on an inactive object starts nothing and logs an error.
		bool Inactive()
		{
			if (gameObject.activeInHierarchy) return false;
			Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return true;
		}
		public void StopCoroutine(string methodName) { StandIn.routines.RemoveAll(r => r.owner == this && r.methodName == methodName); }
		public void StopAllCoroutines() { StandIn.routines.RemoveAll(r => r.owner == this); }
		/// <summary>
		/// Always false in this stub; Unity reports whether an Invoke of the named method is still
		/// pending.
		/// </summary>
		public bool IsInvoking(string methodName) { return false; }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly IEnumerator routine;
		internal bool done;
		internal Func<bool> waiting;
		internal int resumeFrame;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { this.owner = owner; this.routine = routine; this.methodName = methodName; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
