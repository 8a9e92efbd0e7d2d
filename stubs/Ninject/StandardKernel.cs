// Stand-in for the Ninject package (not served here): a kernel that hands out what is bound to a type and
// builds any other class through its widest public constructor, resolving each parameter the same way.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        BindingSyntax<T> Bind<T>();
        object TryGet(Type type);
    }

    public class BindingSyntax<T>
    {
        readonly IKernel kernel;
        readonly Dictionary<Type, Func<object>> bindings;

        internal BindingSyntax(IKernel kernel, Dictionary<Type, Func<object>> bindings)
        {
            this.kernel = kernel;
            this.bindings = bindings;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            bindings[typeof(T)] = () => kernel.TryGet(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            bindings[typeof(T)] = () => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();

        public BindingSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(this, bindings);
        }

        public object TryGet(Type type)
        {
            Func<object> binding;
            if (bindings.TryGetValue(type, out binding))
                return binding();
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (type.IsAbstract || type.ContainsGenericParameters || constructor == null)
                return null;
            return constructor.Invoke(constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}
