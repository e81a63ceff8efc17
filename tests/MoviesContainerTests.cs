/*
 * Checks that opening the movies context gives an object context whose default container name is
 * MoviesContainer.
 */
namespace Movies.Tests
{
    using System.Data.Entity.Infrastructure;
    using Movies.Models;
    using Xunit;

    public class MoviesContainerTests
    {
        [Fact]
        public void OpensTheModelNamedByTheConnectionString()
        {
            using (var db = new MoviesContainer())
            {
                Assert.Equal("MoviesContainer", ((IObjectContextAdapter)db).ObjectContext.DefaultContainerName);
            }
        }
    }
}
