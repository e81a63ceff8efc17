/*
 * Form model for a movie that carries actor and director Ids instead of objects, with validation
 * attributes. MapToMovie turns it into a Movie with the given Id and links both sides of each
 * actor and director relationship; MapToModel fills it back from a Movie and returns the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Movies.Web.Models.ViewModel
{
    public class MovieViewModel
    {
        public MovieViewModel()
        {
            // Starts with an empty list, so a form with no actors selected still gives an empty
            // list rather than null.
            ActorIds = new List<int>();
        }

        [Required]
        public string MovieName { get; set; }
        
        [Required]
        [DataType(DataType.Date)]
        public DateTime? ReleaseDate { get; set; }
        
        [Required]
        [UIHint("Rating")]
        public string Rating { get; set; }
        
        [UIHint("actors")]
        public IList<int> ActorIds { get; set; }

        [UIHint("Director")]
        public int? SelectedDirector { get; set; }

        public Movie MapToMovie(IList<Actor> actors, Director directorOfMovie, int Id)
        {
            Movie result = new Movie();
            result.Name = this.MovieName;
            result.Rating = this.Rating;
            result.RelaseDate = this.ReleaseDate;
            result.Id = Id;
            
            // Each actor gets the movie in MoviesStaredIn and the movie gets the actor, so calling
            // this twice with the same actors adds each link twice.
            foreach (var actor in actors)
            {
                actor.MoviesStaredIn.Add(result);
                result.Actors.Add(actor);
            }

            result.DirectedBy = directorOfMovie;
            // directorOfMovie must not be null, because it is used here to add the movie to its
            // list.
            result.DirectedBy.MoviesDirected.Add(result);

            return result;
        }

        public MovieViewModel MapToModel(Movie movie)
        {
            this.MovieName = movie.Name;
            this.Rating = movie.Rating;
            this.ReleaseDate = movie.RelaseDate;
            // Assigns an array, which has a fixed size, so adding to ActorIds after this call
            // throws.
            this.ActorIds = movie.Actors.Select(x => x.Id).ToArray();
            // Requires movie.DirectedBy to be set, since its Id is read directly.
            this.SelectedDirector = movie.DirectedBy.Id;
            return this;
        }
    }
}
