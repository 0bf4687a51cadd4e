/*
 * Quiz game record: id, category, name, description and concatenated image names.
 */
namespace Quizely.Models
{
	public class Game
	{
		public int GameId { get; set; }
		public string Category { get; set; }
		public string GameName { get; set; }
		public string Description { get; set; }
		public string image { get; set; }
	}
}
