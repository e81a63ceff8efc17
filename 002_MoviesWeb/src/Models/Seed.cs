/*
 * Builds fresh sample lists of movies, actors and directors, creating new objects on every call.
 * The movie sample links both ways: its actor is added to the movie, and the movie is added to its
 * director's list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Movies.Web.Models
{
    public static class Seed
    {
        public static IList<Movie> GetMovies() 
        {
            var movies = new List<Movie>
            {
                new Movie
                {
                      Id = 1,
                      Name = "Ghost Busters", 
                      DirectedBy = new Director{ FirstName = "Robert", LastName = "Zemmekis"}, 
                      Rating = "R",
                      RelaseDate = DateTime.Parse("9/1/1983", CultureInfo.InvariantCulture),
                }
            };
            // This actor is given no Id, so it keeps the default 0.
            movies[0].Actors.Add(new Actor{FirstName = "Bill", LastName = "Murray"});
            // Needs the MoviesDirected list that the Director constructor creates.
            movies[0].DirectedBy.MoviesDirected.Add(movies[0]);

            return movies;
        }

        public static IList<Actor> GetActors()
        {
            // Ids 1 and 2 are fixed here, so an actor added by the controller's Create would get
            // Id 3.
            return new List<Actor>
            {
                new Actor {Id = 1, FirstName = "Faye", LastName = "Dunaway"},
                new Actor {Id = 2, FirstName = "Dan", LastName = "Akroyd"}
            };
        }

        public static IList<Director> GetDirectors()
        {
            return new List<Director>
            {
                new Director {Id = 1, FirstName = "Steven", LastName = "Speilbergo"},
                new Director {Id = 2, FirstName = "Robert", LastName = "Zemekis"}
            };
        }
    }

    public class Director : Person
    {
        /// <summary>
        /// Creates the list at construction so that callers can Add to it without first checking
        /// for null.
        /// </summary>
        public Director()
        {
            MoviesDirected = new List<Movie>();
        }

        public ICollection<Movie> MoviesDirected { get; set; }
    }
}
