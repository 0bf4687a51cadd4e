/*
 * Admin user name and password pair, with no validation attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace Quizely.Models
{
	public class Admin
	{
		public string UserName { get; set; }
		public string Password { get; set; }
	}
}
