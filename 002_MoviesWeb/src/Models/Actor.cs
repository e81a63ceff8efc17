/*
 * Models an actor as a Person whose list of movies starred in starts empty rather than null.
 */
using System.Collections.Generic;
using System.Web;

namespace Movies.Web.Models
{
    public class Actor : Person
    {
        public Actor()
        {
            this.MoviesStaredIn = new List<Movie>();
        }
        public ICollection<Movie> MoviesStaredIn { get; set; }
    }

}
