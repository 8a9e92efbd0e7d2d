// Stand-in for the Ninject.Web.Common and Ninject MVC packages (not served here): keeps the application's
// kernel, lets MVC create controllers through it, and starts the HTTP modules bound in it.
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel.TryGet, type => Enumerable.Empty<object>());
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Starts, for each application instance, the module bound to IHttpModule in the kernel.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            var module = new Bootstrapper().Kernel.TryGet(typeof(IHttpModule)) as IHttpModule;
            if (module != null)
                module.Init(context);
        }

        public void Dispose() { }
    }

    // The kernel keeps no objects per request, so there is nothing to release when one ends.
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    // The application class has no members for the kernel to fill.
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }
}
