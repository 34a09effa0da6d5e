// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject (the bridge to Java plugins; no Java VM
// here). A Java class name is looked up in JavaClasses and reached by reflection on its C# stand-in:
// static methods and fields for the class, instance methods for objects. Java objects that a call
// returns come back wrapped in an AndroidJavaObject. A class without a stand-in fails as on a device
// (java.lang.ClassNotFoundException).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Java class name -> its C# stand-in.
		static readonly Dictionary<string, Type> JavaClasses = new Dictionary<string, Type>
		{
			{ "filechecker.rensania.com.filechecklib.FileExist", typeof(AndroidPlugins.FileExist) },
		};

		const BindingFlags Static = BindingFlags.Public | BindingFlags.Static;
		const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;

		readonly Type javaClass;
		readonly object target;

		protected AndroidJavaObject(string className)
		{
			if (!JavaClasses.TryGetValue(className, out javaClass))
			{
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
		}

		AndroidJavaObject(object target)
		{
			this.target = target;
			javaClass = target.GetType();
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, Static, methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo field = javaClass.GetField(fieldName, Static);
			if (field == null)
			{
				throw new Exception("java.lang.NoSuchFieldError: " + javaClass.Name + "." + fieldName);
			}
			return Convert<T>(field.GetValue(null));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(target, Instance, methodName, args));
		}

		object Invoke(object on, BindingFlags flags, string methodName, object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo method in javaClass.GetMethods(flags))
			{
				if (method.Name == methodName && method.GetParameters().Length == args.Length)
				{
					try
					{
						return method.Invoke(on, args);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + javaClass.Name + "." + methodName);
		}

		static T Convert<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
			}
			return value is T ? (T)value : (T)System.Convert.ChangeType(value, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
