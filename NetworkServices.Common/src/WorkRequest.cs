using System;
using System.Collections.Generic;
using System.Reflection;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// Names a method to run by reflection on a target: an object (instance or static method), a
	/// Type (static method), or, with no target, the type named by targetTypeName/assemblyName.
	/// Types that plugins register are found by name although their assemblies are not probed.
	/// </summary>
	[Serializable]
	public class WorkRequest
	{
		private static Dictionary<string, Type> mPluginTypes = new Dictionary<string, Type>();

		private object mTarget;
		private string mMethodName;
		private string mTargetTypeName;
		private string mAssemblyName;
		private object[] mArgs;

		public WorkRequest(object target, string methodName, string targetTypeName = null, string assemblyName = null, params object[] args)
		{
			mTarget = target;
			mMethodName = methodName;
			mTargetTypeName = targetTypeName;
			mAssemblyName = assemblyName;
			mArgs = args ?? new object[0];
		}

		public static void RegisterPluginType(Type type)
		{
			lock (mPluginTypes)
			{
				mPluginTypes[type.FullName] = type;
			}
		}

		public object Target
		{
			get { return mTarget; }
		}

		public string MethodName
		{
			get { return mMethodName; }
		}

		public void SetTarget(object target)
		{
			mTarget = target;
		}

		public object Invoke()
		{
			object target = mTarget ?? ResolveTargetType();
			if (target == null)
			{
				throw new InvalidOperationException(String.Format("WorkRequest '{0}' has no target.", mMethodName));
			}

			Type type = target as Type ?? target.GetType();
			object instance = (target is Type) ? null : target;
			MethodInfo method = FindMethod(type, instance == null);
			if (method == null)
			{
				throw new MissingMethodException(type.FullName, mMethodName);
			}
			return method.Invoke(instance, GetArguments(method.GetParameters()));
		}

		private Type ResolveTargetType()
		{
			if (mTargetTypeName == null)
			{
				return null;
			}
			lock (mPluginTypes)
			{
				Type pluginType;
				if (mPluginTypes.TryGetValue(mTargetTypeName, out pluginType))
				{
					return pluginType;
				}
			}
			return Type.GetType(mAssemblyName == null ? mTargetTypeName : mTargetTypeName + ", " + mAssemblyName, true);
		}

		/// <summary>
		/// Private methods of base types are searched too; among overloads the first whose
		/// parameters accept the arguments wins.
		/// </summary>
		private MethodInfo FindMethod(Type type, bool staticOnly)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
			if (!staticOnly)
			{
				flags |= BindingFlags.Instance;
			}
			for (Type current = type; current != null; current = current.BaseType)
			{
				foreach (MethodInfo method in current.GetMethods(flags))
				{
					if (method.Name == mMethodName && AcceptsArguments(method.GetParameters()))
					{
						return method;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A request's arguments carry no nulls: a Type stands for a null of that type (e.g.
		/// typeof(string) for a null string) where the parameter is not a Type.
		/// </summary>
		private static bool IsNullPlaceholder(object argument, Type parameterType)
		{
			Type placeholder = argument as Type;
			return placeholder != null && parameterType != typeof(Type) && !parameterType.IsValueType && parameterType.IsAssignableFrom(placeholder);
		}

		private object[] GetArguments(ParameterInfo[] parameters)
		{
			object[] args = (object[])mArgs.Clone();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]) && IsNullPlaceholder(args[i], parameters[i].ParameterType))
				{
					args[i] = null;
				}
			}
			return args;
		}

		private bool AcceptsArguments(ParameterInfo[] parameters)
		{
			if (parameters.Length != mArgs.Length)
			{
				return false;
			}
			for (int i = 0; i < parameters.Length; i++)
			{
				Type parameterType = parameters[i].ParameterType;
				if (mArgs[i] == null)
				{
					if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
					{
						return false;
					}
				}
				else if (!parameterType.IsInstanceOfType(mArgs[i]) && !IsNullPlaceholder(mArgs[i], parameterType))
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			object target = mTarget ?? mTargetTypeName;
			return String.Format("WorkRequest {0}.{1}({2} args)", (target is Type) ? ((Type)target).FullName : (target == null ? null : target.GetType().FullName), mMethodName, mArgs.Length);
		}
	}
}
