/*
 * Entity Framework Core context for users, games and questions, stored in PostgreSQL through the
 * connection string named DatabaseEntitie in the application configuration.
 */
using Microsoft.EntityFrameworkCore;
using System.Configuration;

namespace Quizely.Models
{
	public class DatabaseEntitie : DbContext
	{
		public DbSet<User> Users { get; set; }
		public DbSet<Game> Games { get; set; }
		public DbSet<Question> Questions { get; set; }

		protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
		{
			// Runs when each new context is configured, so every instance reads the connection
			// string again.
			optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["DatabaseEntitie"].ConnectionString);
		}
	}
}
