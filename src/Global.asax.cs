/*
 * Runs once at application start and registers areas, Web API routes, global MVC filters, MVC
 * routes and bundles. The Web API routes are added before the MVC default route, so URLs under
 * api/ are matched against them first.
 */
using System.Web.Http;
using CaravanMobileApplication;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using System.Web;
using System.Data.Entity;

namespace CaravanMobileApplication
{
	public class WebApiApplication : System.Web.HttpApplication
	{
		protected void Application_Start()
		{
			AreaRegistration.RegisterAllAreas();
			GlobalConfiguration.Configure(WebApiConfig.Register);
			FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
			RouteConfig.RegisterRoutes(RouteTable.Routes);
			BundleConfig.RegisterBundles(BundleTable.Bundles);
		}
	}
}
