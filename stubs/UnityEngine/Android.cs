// Stand-in for the engine's Android bridge (AndroidJavaClass, AndroidJavaObject). There is no
// device here: every call prints class.method(args) and returns the type's default.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		protected T Answer<T>(string method, object[] args)
		{
			Engine.Print(className + "." + method + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
			return default;
		}
		public void Call(string method, params object[] args) => Answer<object>(method, args);
		public T Call<T>(string method, params object[] args) => Answer<T>(method, args);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public void CallStatic(string method, params object[] args) => Answer<object>(method, args);
		public T CallStatic<T>(string method, params object[] args) => Answer<T>(method, args);
		public T GetStatic<T>(string field) => Answer<T>(field, new object[0]);
	}
}
