/*
 * Opens the movies context, prints the default container name of its underlying object context,
 * then disposes the context.
 */
namespace Movies.Models.Example
{
    using System;
    using System.Data.Entity.Infrastructure;

    public static class Program
    {
        public static void Main()
        {
            using (var db = new MoviesContainer())
            {
                Console.WriteLine(((IObjectContextAdapter)db).ObjectContext.DefaultContainerName);
            }
        }
    }
}
