/*
 * Describes a movie for the web layer: validation attributes require a name and a release date, UI
 * hints choose custom editor templates, and the actor list starts empty.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Movies.Web
{
    public class Movie
    {
        public Movie()
        {
            this.Actors = new List<Models.Actor>();
        }
        public int Id { get; set; }
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=false,ErrorMessage="You must supply a movie name")]
        public string Name { get; set; }

        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date, ErrorMessage="Must be in date format like so Febuary 8, 2011")]
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage="You must supply a release date")]
        public DateTime? RelaseDate { get; set; }

        [System.ComponentModel.DataAnnotations.UIHint("Rating")]
        public string Rating { get; set; }

        public Models.Director DirectedBy { get; set; }


        [System.ComponentModel.DataAnnotations.UIHint("Actors")]
        public ICollection<Models.Actor> Actors { get; set; }
    }
}
