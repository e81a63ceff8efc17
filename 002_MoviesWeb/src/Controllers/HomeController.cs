/*
 * Serves the Home index page by building a fixed list of movies in memory and handing it to the
 * view as its model. Index calls GetMovieList on every request, so each request gets a fresh list
 * and no state is shared between requests.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Web;
using System.Web.Mvc;

namespace Movies.Web.Controllers
{
    /// <summary>
    /// Has one action, Index; the list builder is a private helper, not an action.
    /// </summary>
    public class HomeController : Controller
    {
        // GET: /Home/

        public ActionResult Index()
        {
            // The list is rebuilt on each call to Index, so edits to the entries below show up on
            // the next request.
            var movieList = GetMovieList();


            // View(model) renders the view named after the action, Index, with the movie
            // collection as its model.
            return View(movieList);
        }

        /// <summary>
        /// Returns the list through ICollection, so the view sees a count and enumeration rather
        /// than List-specific members.
        /// </summary>
        ICollection<Movie> GetMovieList()
        {
            // Entries stay in the order written here, with no sorting by name or date. Rating is a
            // free string, so values such as "PG-13" or "???" pass through unchanged.
            var movieList = new List<Movie>()
                                {
                                    new Movie() 
                                        {
                                            // Dates are parsed with the invariant culture, so they
                                            // are read as month/day/year on any server locale:
                                            // "9/11/1985" becomes September 11, 1985. The
                                            // two-digit year in "8/8/88" is expanded by the
                                            // invariant calendar to 1988.
                                            Name = "Back To the future", 
                                            Rating = "PG", 
                                            RelaseDate = DateTime.Parse("9/11/1985", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Back To The Future Part II", 
                                            Rating = "PG", 
                                            RelaseDate = DateTime.Parse("9/11/1987", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Back To the Future Part III", 
                                            Rating = "PG", 
                                            RelaseDate = DateTime.Parse("11/28/1990", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Space Balls", 
                                            Rating = "PG", 
                                            RelaseDate = DateTime.Parse("8/1/1985", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Space Balls 2: The Search For More Money", 
                                            Rating = "PG", 
                                            RelaseDate = DateTime.Parse("8/8/88", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Ghost Busters", 
                                            Rating = "PG-13", 
                                            RelaseDate = DateTime.Parse("8/8/1988", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Ghost Busters II", 
                                            Rating = "PG-13", 
                                            RelaseDate = DateTime.Parse("12/1/1991", CultureInfo.InvariantCulture)
                                        },
                                    new Movie() 
                                        {
                                            Name = "Ghost Busters III", 
                                            Rating = "???", 
                                            RelaseDate = DateTime.Parse("8/21/2012", CultureInfo.InvariantCulture)
                                        },
                                     new Movie() 
                                        {
                                            Name = "Arrested Development The Movie", 
                                            Rating = "???", 
                                            RelaseDate = DateTime.Parse("8/12/2012", CultureInfo.InvariantCulture)
                                        }
                                };

            // Each call returns a new List, so callers cannot change what later requests see.
            return movieList;

        }

    }
}
