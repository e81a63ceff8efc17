/*
 * Serves list, detail, create, edit and delete pages for movies held in in-memory collections that
 * every request shares through static fields. Each action looks up movies, actors and directors by
 * Id. A missing movie sends the user back to the list with an error message placed in TempData by
 * Details or HasValidMovie. The POST actions rebuild the actor and director choice lists when
 * validation fails, and Edit keeps director and actor back references in step with the movie.
 */
using Movies.Web.Models;
using Movies.Web.Models.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace Movies.Web.Controllers {
    public class MoviesController : Controller {
        /// <summary>
        /// These fields point at the application-wide collections, so changes made here are seen by
        /// every later request and every controller instance.
        /// </summary>
        public static readonly ICollection<Movie> _moviesDb = MvcApplication.Movies;
        public static readonly ICollection<Actor> _actorDb = MvcApplication.Actors;
        public static readonly ICollection<Director> _directorDb = MvcApplication.Directors;

        /// <summary>
        /// A null year lists every movie. With a year such as 1999, only movies whose release date
        /// is set and falls in 1999 are kept, and undated movies drop out.
        /// </summary>
        public ActionResult Index(int? releaseYear) {
            IList<Movie> movies = new List<Movie>();
            if (releaseYear.HasValue)//int? ==> Nullable<int>
                movies = _moviesDb.Where(x => x.RelaseDate.HasValue && x.RelaseDate.Value.Year == releaseYear).ToList();
            else
                movies = _moviesDb.ToList();
            return View(movies);
        }
        public ActionResult Details(int id) {
            // SingleOrDefault yields null for an unknown id and throws if two movies share the id.
            var movie = _moviesDb.Where(x => x.Id == id).SingleOrDefault();
            if (movie == null) {
                TempData.Add("errorMessage", "The Id was not found, please choose from the following list");
                return RedirectToAction("index");
            } else
                return View(movie);
        }
        public ActionResult Create() {
            // The form's choice lists map each Id to its full name; duplicate Ids in the source
            // collections would make ToDictionary throw.
            ViewBag.ActorChoices = _actorDb.ToDictionary(x => x.Id, y => y.FullName);
            ViewBag.DirectorChoices = _directorDb.ToDictionary(x => x.Id, y => y.FullName);
            return View();
        }
        [HttpPost]
        public ActionResult Create(MovieViewModel movie) {
            IList<Actor> actorsFromDB = new List<Actor>();
            var director = _directorDb.Where(x => x.Id == movie.SelectedDirector).SingleOrDefault();
            // An unknown director is handled like a validation failure, and the choice lists are
            // rebuilt because the re-rendered form needs them again.
            if (!ModelState.IsValid || director == null) {
                ViewBag.DirectorChoices = _directorDb.ToDictionary(x => x.Id, y => y.FullName);
                ViewBag.ActorChoices = _actorDb.ToDictionary(x => x.Id, y => y.FullName);
                return View();
            } // invokes the entire validation process
            try {

                // Actor ids that match no actor are skipped rather than rejected.
                foreach (var actorId in movie.ActorIds) {
                    var actor = _actorDb.Where(x => x.Id == actorId).SingleOrDefault();
                    if (actor != null) {
                        actorsFromDB.Add(actor);
                    }

                }

                // The new Id is one above the current highest, or 1 when the collection is empty,
                // so with ids 1 and 4 the movie gets 5. The lock keeps the max lookup and the add
                // together for concurrent Create posts.
                lock (_moviesDb) {
                    _moviesDb.Add(movie.MapToMovie(actorsFromDB, director, _moviesDb.Any() ? _moviesDb.Max(x => x.Id) + 1 : 1));
                }
                return RedirectToAction("Index");
            } catch (Exception e) {
                TempData.Add("errorMessage", e.Message);
                return View();
            }
        }
        public ActionResult Edit(int id) {
            var movieToEdit = _moviesDb.Where(x => x.Id == id).SingleOrDefault();
            var model = new MovieViewModel();

            if (!HasValidMovie(movieToEdit)) {
                return RedirectToAction("index");
            }
            ViewBag.ActorChoices = _actorDb.ToDictionary(x => x.Id, y => y.FullName);
            ViewBag.DirectorChoices = _directorDb.ToDictionary(x => x.Id, y => y.FullName);
            return View(model.MapToModel(movieToEdit));
        }
        [HttpPost]
        public ActionResult Edit(int id, MovieViewModel movieToUpdate) {
            var director = _directorDb.Where(x => x.Id == movieToUpdate.SelectedDirector).SingleOrDefault();

            if (!ModelState.IsValid || director == null) {
                ViewBag.ActorChoices = _actorDb.ToDictionary(x => x.Id, y => y.FullName);
                ViewBag.DirectorChoices = _directorDb.ToDictionary(x => x.Id, y => y.FullName);
                return View();
            } // invokes the entire validation process

            try {
                var movieToEdit = _moviesDb.Where(x => x.Id == id).SingleOrDefault();
                if (!HasValidMovie(movieToEdit)) {
                    return RedirectToAction("index");
                }
                movieToEdit.Name = movieToUpdate.MovieName;
                movieToEdit.Rating = movieToUpdate.Rating;
                movieToEdit.RelaseDate = movieToUpdate.ReleaseDate;
                // The movie is detached from the old director before the switch and attached to
                // the new one afterwards, so each director's MoviesDirected lists only its current
                // movies.
                movieToEdit.DirectedBy.MoviesDirected.Remove(movieToEdit);
                movieToEdit.DirectedBy = director;
                movieToEdit.DirectedBy.MoviesDirected.Add(movieToEdit);// Back Referencing

                // Each actor's back reference is removed before Actors is cleared, because after
                // Clear the old actors can no longer be reached.
                foreach (var actor in movieToEdit.Actors) {
                    actor.MoviesStaredIn.Remove(movieToEdit);
                }
                movieToEdit.Actors.Clear();

                // The cast is rebuilt from the posted ids, linked in both directions, and unknown
                // ids are skipped.
                foreach (var actorId in movieToUpdate.ActorIds) {
                    var actor = _actorDb.Where(x => x.Id == actorId).SingleOrDefault();
                    if (actor != null) {
                        actor.MoviesStaredIn.Add(movieToEdit);
                        movieToEdit.Actors.Add(actor);
                    }

                }
                return RedirectToAction("Index");
            } catch {
                return View();
            }
        }

        public ActionResult Delete(int id) {
            var movieToDelete = _moviesDb.Where(x => x.Id == id).SingleOrDefault();
            if (!HasValidMovie(movieToDelete)) {
                return RedirectToAction("index");
            }
            return View(movieToDelete);
        }
        /// <summary>
        /// Returns false for null and leaves the not-found message in TempData for the redirected
        /// list page to show.
        /// </summary>
        private bool HasValidMovie(Movie movie) {
            var result = false;
            if (movie == null) {
                TempData.Add("errorMessage", "The Id was not found, please choose from the following list");
            } else {
                result = true;
            }
            return result;
        }
        [HttpPost]
        public ActionResult Delete(int id, Movie movieToDelete) {
            try {
                // The movie is found by the route id; the posted movie object is not used.
                var movieToRemove = _moviesDb.Where(x => x.Id == id).SingleOrDefault();
                if (!HasValidMovie(movieToRemove)) {
                    return RedirectToAction("index");
                }
                _moviesDb.Remove(movieToRemove);
                return RedirectToAction("Index");
            } catch {
                return View();
            }
        }
    }
}
