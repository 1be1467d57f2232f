// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy) and the phone behind
// it: an object keeps its class, its arguments and the calls made on it; the activity's startActivity prints
// `start activity: ` with the intent. No Java runs here.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly string className;
		readonly object[] args;
		readonly List<string> calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args) {
			this.className = className;
			this.args = args;
		}

		public void Call (string methodName, params object[] args) {
			if (methodName == "startActivity") {
				Debug.Log ("start activity: " + args [0]);
			}
		}

		// Intent-style calls that return an object return the same object.
		public T Call<T> (string methodName, params object[] args) {
			calls.Add ("." + methodName + "(" + string.Join (", ", args) + ")");
			return (T)(object)this;
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			return (T)(object)new AndroidJavaObject (className + "." + methodName, args);
		}

		public T GetStatic<T> (string fieldName) {
			string name = className + "." + fieldName;
			return typeof (T) == typeof (string) ? (T)(object)name : (T)(object)new AndroidJavaObject (name);
		}

		public override string ToString () {
			return className + "(" + string.Join (", ", args) + ")" + string.Concat (calls);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}
	}

	public class AndroidJavaProxy {
		public AndroidJavaProxy (string javaInterface) {
		}

		// The Java side's call: the handler of that name, private ones included.
		public void Invoke (string methodName, params object[] args) {
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, args);
		}
	}
}
