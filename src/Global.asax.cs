/*
 * On application start, registers Web API, global filters and routes, then makes sure the images
 * and App_Data folders and the database exist.
 */
using System.IO;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using MvcApplication2.Models;

namespace MvcApplication2
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);

            Directory.CreateDirectory(Server.MapPath("~/images"));
            Directory.CreateDirectory(Server.MapPath("~/App_Data"));
            // EnsureCreated makes the database and its tables only when they are absent and leaves
            // an existing schema unchanged.
            using (var db = new laptopstoreEntities())
                db.Database.EnsureCreated();
        }
    }
}
