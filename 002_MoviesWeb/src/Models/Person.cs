/*
 * Holds a person's identity and birth date, and builds a display name from the first and last
 * names.
 */
using System;

namespace Movies.Web.Models
{
    public class Person
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string FullName
        {
            get
            {
                // A null part formats as empty, so a missing last name gives "Ann " with a
                // trailing space.
                return string.Format("{0} {1}", this.FirstName, this.LastName);
            }
        }
    }
}
