/*
 * Registers MVC areas and the site's routes once at application startup, before any request is
 * routed.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace MixForActivity201888
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
