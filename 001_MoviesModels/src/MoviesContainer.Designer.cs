namespace Movies.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class MoviesContainer : DbContext
    {
        public MoviesContainer()
            : base("name=MoviesContainer")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    }
}
