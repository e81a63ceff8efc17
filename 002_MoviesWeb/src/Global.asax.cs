/*
 * Keeps movies, actors and directors in static lists filled from Seed and shared by every request,
 * and maps the default route when the application starts.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Movies.Web.Models;

namespace Movies.Web
{
    public class MvcApplication : HttpApplication
    {
        public static readonly IList<Movie> Movies = Seed.GetMovies();
        public static readonly IList<Actor> Actors = Seed.GetActors();
        public static readonly IList<Director> Directors = Seed.GetDirectors();

        protected void Application_Start()
        {
            // An empty path resolves to Home/Index.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
