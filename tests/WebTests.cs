/*
 * Tests the running web application over HTTP as a black box: each test posts forms and reads
 * list, details, edit and delete pages, matching text in the HTML. Every test talks to the one
 * server process from the web collection, and its data persists between tests. Tests therefore use
 * fresh random names and read ids from list pages rather than assuming them. Helpers check for 302
 * redirects, create actors or movies, and return their ids.
 */
namespace Movies.Tests
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Xunit;

    [Collection("web")]
    public class WebTests
    {
        private readonly WebApp app;

        public WebTests(WebApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// Passes only for 302 Found with a Location that ends with the given path, so both
        /// relative and absolute locations match.
        /// </summary>
        private static void AssertRedirect(HttpResponseMessage response, string path)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.EndsWith(path, response.Headers.Location.ToString());
        }

        private static string NewName()
        {
            // N plus the first 8 hex digits of a GUID, e.g. Na1b2c3d4, so names from different
            // tests are very unlikely to collide in page-text checks.
            return "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private async Task<int> CreateActor(string lastName)
        {
            // A successful create redirects to the actor list; the id is then read from the first
            // Details link after the full name on that page.
            AssertRedirect(await app.Post("/Actors/Create", "FirstName=Al&LastName=" + lastName + "&DateOfBirth=4/25/1940"), "/Actors");
            return await app.IdOf("/Actors", "Al " + lastName);
        }

        private async Task<int> CreateMovie(string name, int year = 1976)
        {
            // Repeating ActorIds binds a list; this form uses actors 1 and 2 and director 1, whose
            // names CreatedMovieShowsDirectorAndActors expects on the details page.
            var form = "MovieName=" + name + "&ReleaseDate=11/27/" + year + "&Rating=R&ActorIds=1&ActorIds=2&SelectedDirector=1";
            AssertRedirect(await app.Post("/Movies/Create", form), "/Movies");
            return await app.IdOf("/Movies", name);
        }

        [Fact]
        public async Task HomePageListsTheFilms()
        {
            var page = await app.Get("/");
            Assert.Contains("Back To the future", page);
            Assert.Contains("Arrested Development The Movie", page);
        }

        [Fact]
        public async Task CreatedActorTakesTheHighestIdPlusOne()
        {
            var name = NewName();
            // Takes the largest id among all Details links on the list; for example, links to ids
            // 1 through 5 give 5, so the new actor should get 6.
            var highest = Regex.Matches(await app.Get("/Actors"), @"/Details/(\d+)").Cast<Match>().Max(m => int.Parse(m.Groups[1].Value));
            Assert.Equal(highest + 1, await CreateActor(name));
            Assert.Contains("Al " + name, await app.Get("/Actors/Details/" + (highest + 1)));
        }

        [Fact]
        public async Task ActorWithoutDateOfBirthIsNotAdded()
        {
            var name = NewName();
            // An empty DateOfBirth fails validation, so the form comes back with 200 instead of a
            // redirect.
            var response = await app.Post("/Actors/Create", "FirstName=Al&LastName=" + name + "&DateOfBirth=");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("The DateOfBirth field is required", await response.Content.ReadAsStringAsync());
            Assert.DoesNotContain(name, await app.Get("/Actors"));
        }

        [Fact]
        public async Task EditChangesTheActor()
        {
            var id = await CreateActor(NewName());
            var name = NewName();
            AssertRedirect(await app.Post("/Actors/Edit/" + id, "FirstName=Bo&LastName=" + name + "&DateOfBirth=1/2/1950"), "/Actors");
            var page = await app.Get("/Actors/Details/" + id);
            Assert.Contains("Bo " + name, page);
            // The date posted as 1/2/1950 is expected to show with two-digit month and day.
            Assert.Contains("01/02/1950", page);
        }

        [Fact]
        public async Task UnknownActorShowsTheMessageOrGoesToTheList()
        {
            // Editing a missing id renders a message, while the details page for a missing id
            // redirects to the list.
            Assert.Contains("The actor must be contained within the list", await app.Get("/Actors/Edit/999999"));
            AssertRedirect(await app.Send("/Actors/Details/999999"), "/Actors");
        }

        [Fact]
        public async Task DeleteRemovesTheActor()
        {
            var name = NewName();
            var id = await CreateActor(name);
            // The GET shows the confirmation page, and the POST with an empty body performs the
            // delete.
            Assert.Contains(name, await app.Get("/Actors/Delete/" + id));
            AssertRedirect(await app.Post("/Actors/Delete/" + id, ""), "/Actors");
            Assert.DoesNotContain(name, await app.Get("/Actors"));
        }

        [Fact]
        public async Task CreatedMovieShowsDirectorAndActors()
        {
            var name = NewName();
            var page = await app.Get("/Movies/Details/" + await CreateMovie(name));
            Assert.Contains(name, page);
            Assert.Contains("Steven Speilbergo", page);
            Assert.Contains("Faye Dunaway, Dan Akroyd", page);
        }

        [Fact]
        public async Task MovieWithoutNameShowsTheFormWithItsChoices()
        {
            // No ActorIds are posted, yet the returned form must still list the actor choices and
            // keep director 2 selected.
            var response = await app.Post("/Movies/Create", "MovieName=&ReleaseDate=1/1/2000&Rating=PG&SelectedDirector=2");
            var page = await response.Content.ReadAsStringAsync();
            Assert.Contains("The MovieName field is required", page);
            Assert.Contains("<option value=\"1\">Faye Dunaway</option>", page);
            Assert.Contains("<option selected=\"selected\" value=\"2\">Robert Zemekis</option>", page);
        }

        [Fact]
        public async Task EditChangesNameAndRating()
        {
            var id = await CreateMovie(NewName());
            var name = NewName();
            // Posting only ActorIds=2 replaces the cast, so actor 1 must no longer appear.
            AssertRedirect(await app.Post("/Movies/Edit/" + id, "MovieName=" + name + "&ReleaseDate=1/1/1980&Rating=NC-17&ActorIds=2&SelectedDirector=2"), "/Movies");
            var page = await app.Get("/Movies/Details/" + id);
            Assert.Contains(name, page);
            Assert.Contains("Rating: NC-17", page);
            Assert.DoesNotContain("Faye Dunaway", page);
        }

        [Fact]
        public async Task ReleaseYearKeepsOnlyThatYear()
        {
            var name = NewName();
            await CreateMovie(name, 1961);
            // releaseYear filters the list: a 1961 movie shows under 1961 but not under 1983.
            Assert.Contains(name, await app.Get("/Movies?releaseYear=1961"));
            var page = await app.Get("/Movies?releaseYear=1983");
            Assert.Contains("Ghost Busters", page);
            Assert.DoesNotContain(name, page);
        }

        [Fact]
        public async Task UnknownMovieGoesToTheListWithTheMessage()
        {
            AssertRedirect(await app.Send("/Movies/Details/999999"), "/Movies");
            // The not-found message is expected on the next list request after the redirect, not
            // in the redirect response itself.
            Assert.Contains("The Id was not found", await app.Get("/Movies"));
        }

        [Fact]
        public async Task DeletedMovieIsGoneAndTheNextOneGetsItsOwnId()
        {
            var first = NewName();
            var id = await CreateMovie(first);
            // A later movie exists when the earlier one is deleted, so the next movie created must
            // get an id whose details page shows that new movie.
            await CreateMovie(NewName());
            AssertRedirect(await app.Post("/Movies/Delete/" + id, ""), "/Movies");
            Assert.DoesNotContain(first, await app.Get("/Movies"));
            var last = NewName();
            Assert.Contains(last, await app.Get("/Movies/Details/" + await CreateMovie(last)));
        }
    }
}
