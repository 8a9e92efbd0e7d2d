// Stand-in for the WebActivatorEx package (not served here): runs the assembly's start methods before the
// application starts, and its shutdown methods when the application's domain unloads.
using System;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class ActivationMethodAttribute : Attribute
    {
        public readonly Type Type;
        public readonly string MethodName;

        protected ActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : ActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : ActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Call<PreApplicationStartMethodAttribute>();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Call<ApplicationShutdownMethodAttribute>();
        }

        static void Call<T>() where T : ActivationMethodAttribute
        {
            // This stub reads the attributes only from its own assembly, whereas WebActivatorEx
            // scans the application's assemblies for them.
            foreach (T method in typeof(ActivationManager).Assembly.GetCustomAttributes(typeof(T), false))
                method.Type.GetMethod(method.MethodName).Invoke(null, null);
        }
    }
}
