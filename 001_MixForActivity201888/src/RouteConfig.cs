/*
 * Maps URLs to controller actions. A bare /Apply path and the default pattern both fall through to
 * Home.Apply, and .axd handler requests bypass routing.
 */
using System.Web;
using System.Web.Mvc;

namespace MixForActivity201888
{
  public class RouteConfig
  {
    public static void RegisterRoutes(System.Web.Routing.RouteCollection routes)
    {
      routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

      routes.MapRoute("Apply", "Apply",
        new { controller = "Home", action = "Apply", id = UrlParameter.Optional });

      routes.MapRoute("Default", "{controller}/{action}/{id}",
          new { controller = "Home", action = "Apply", id = UrlParameter.Optional });
    } //end method

  } //end class
} //end namespace
