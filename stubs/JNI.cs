// Replacement for the JNI bridge (JavaVM, JNI): reaches the Java classes of the device stand-in (Android.cs)
// by their names. A handle stands for an object or a string; an id for a method, constructor or field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static class JavaVM
{
	public static void AttachCurrentThread()
	{
		// no Java VM here: the device stand-in runs on any thread
	}
}

public static class JNI
{
	static readonly List<object> refs = new List<object> { null };
	static readonly List<MemberInfo> ids = new List<MemberInfo> { null };

	static IntPtr Ref(object obj)
	{
		if (obj == null)
			return IntPtr.Zero;
		refs.Add(obj);
		return (IntPtr)(refs.Count - 1);
	}

	static int Id(MemberInfo member)
	{
		if (!ids.Contains(member))
			ids.Add(member);
		return ids.IndexOf(member);
	}

	static object Invoke(IntPtr obj, int methodID, IntPtr[] args)
	{
		MethodBase method = (MethodBase)ids[methodID];
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = args.Select((arg, i) => parameters[i].ParameterType == typeof(int) ? (int)arg : refs[(int)arg]).ToArray();
		if (method is ConstructorInfo constructor)
			return constructor.Invoke(values);
		return method.Invoke(method.IsStatic ? null : refs[(int)obj], BindingFlags.DoNotWrapExceptions, null, values, null);
	}

	public static IntPtr FindClass(string name)
	{
		return Ref(typeof(JNI).Assembly.GetType(name.Replace('/', '.')));
	}

	public static int GetMethodID(IntPtr cls, string name, string sig)
	{
		Type type = (Type)refs[(int)cls];
		// The signature is ignored and the method is picked by name alone, or for "<init>" by the
		// type's only public constructor; real JNI selects by name and signature, so overloads can
		// be told apart there, while here an overloaded name fails.
		return Id(name == "<init>" ? type.GetConstructors().Single() : type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance));
	}

	public static int GetStaticMethodID(IntPtr cls, string name, string sig)
	{
		return Id(((Type)refs[(int)cls]).GetMethod(name, BindingFlags.Public | BindingFlags.Static));
	}

	public static int GetStaticFieldID(IntPtr cls, string name, string sig)
	{
		return Id(((Type)refs[(int)cls]).GetField(name, BindingFlags.Public | BindingFlags.Static));
	}

	public static IntPtr GetStaticObjectField(IntPtr cls, int fieldID)
	{
		return Ref(((FieldInfo)ids[fieldID]).GetValue(null));
	}

	public static IntPtr NewObject(IntPtr cls, int methodID, params IntPtr[] args)
	{
		return Ref(Invoke(cls, methodID, args));
	}

	public static IntPtr NewGlobalRef(IntPtr obj)
	{
		return Ref(refs[(int)obj]);
	}

	public static void DeleteGlobalRef(IntPtr globalRef)
	{
		refs[(int)globalRef] = null;
	}

	public static IntPtr NewStringUTF(string bytes)
	{
		return Ref(bytes);
	}

	public static void CallStaticVoidMethod(IntPtr cls, int methodID, params IntPtr[] args)
	{
		Invoke(cls, methodID, args);
	}

	public static int CallStaticIntMethod(IntPtr cls, int methodID, params IntPtr[] args)
	{
		return (int)(Invoke(cls, methodID, args) ?? 0);
	}

	public static int CallIntMethod(IntPtr obj, int methodID, params IntPtr[] args)
	{
		return (int)(Invoke(obj, methodID, args) ?? 0);
	}

	public static IntPtr CallObjectMethod(IntPtr obj, int methodID, params IntPtr[] args)
	{
		return Ref(Invoke(obj, methodID, args));
	}
}
