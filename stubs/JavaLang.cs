// Stand-in for Xamarin.Android's Java.Lang and Java.Lang.Reflect: Java objects, their classes' methods looked up by name, and System.exit.
using System;
using System.Reflection;

namespace Java.Lang
{
    public class Object
    {
        object value;

        public Object() { }

        internal Object(object value)
        {
            this.value = value;
        }

        public Class Class { get { return new Class(GetType()); } }

        public static explicit operator int(Object obj)
        {
            return Convert.ToInt32(obj.value);
        }
    }

    public sealed class Class : Object
    {
        readonly Type type;

        internal Class(Type type)
        {
            this.type = type;
        }

        /// <summary>
        /// In this stub the parameter types are ignored and the name matches in any case; Java
        /// matches the exact name and parameter types.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var method = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (method == null)
                throw new MissingMethodException(type.Name, name);
            return new Reflect.Method(method);
        }
    }

    public static class JavaSystem
    {
        public static void Exit(int status)
        {
            Environment.Exit(status);
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Object
    {
        readonly MethodInfo method;

        internal Method(MethodInfo method)
        {
            this.method = method;
        }

        public Object Invoke(Object receiver, params Object[] args)
        {
            return new Object(method.Invoke(receiver, args));
        }
    }
}
