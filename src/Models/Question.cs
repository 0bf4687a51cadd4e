/*
 * Entity holding one question's text, tied to a game through GameId.
 */
namespace Quizely.Models
{
	public class Question
	{
		/// <summary>
		/// Entity Framework Core treats this as the primary key by naming convention.
		/// </summary>
		public int QuestionId { get; set; }
		public int GameId { get; set; }
		public string Ques { get; set; }
	}
}
