/*
 * User account model validated by data annotations and keyed by UserName, with helpers that move
 * account fields into and out of the ASP.NET session. Session_Start writes six session keys from
 * its argument, and end_Session nulls those same keys plus Admin.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Quizely.Models
{
	public class User
	{
		[Required]
		public string FirstName { get; set; }

		[Required]
		public string LastName { get; set; }

		[Key]
		[Required(ErrorMessage = "The User Name isrequired")]
		public string UserName { get; set; }

		/// <summary>
		/// Required and at most 20 characters; ChangePass checks only this field's validity.
		/// </summary>
		[Required]
		[StringLength(20, ErrorMessage = "Adress Length must not be greater than 20")]
		public string Password { get; set; }

		[Required(ErrorMessage = "Email Address is required")]
		[DataType(DataType.EmailAddress, ErrorMessage = "This must be a valid email address")]
		public string Email { get; set; }

		/// <summary>
		/// Carries no attribute; controllers fill it from the "secretquestion" form field.
		/// </summary>
		public string SQues { get; set; }

		[Required]
		public string SAns { get; set; }

		/// <summary>
		/// Concatenated names of pictures uploaded to ~/UserFiles during signup.
		/// </summary>
		public string filePath { get; set; }

		/// <summary>
		/// Uses HttpContext.Current, so it only works during a request, and it reads the argument
		/// rather than this instance.
		/// </summary>
		public void Session_Start(User u)
		{
			HttpContext.Current.Session["User Name"] = u.UserName;
			HttpContext.Current.Session["First Name"] = u.FirstName;

			HttpContext.Current.Session["Last Name"] = u.LastName;

			HttpContext.Current.Session["Email Address"] = u.Email;
			HttpContext.Current.Session["Password"] = u.Password;
			HttpContext.Current.Session["ImagePath"] = u.filePath;
		}

		/// <summary>
		/// Also clears Admin, so logging out removes the admin access granted in Check.
		/// </summary>
		public void end_Session()
		{
			HttpContext.Current.Session["User Name"] = null;
			HttpContext.Current.Session["First Name"] = null;

			HttpContext.Current.Session["Last Name"] = null;

			HttpContext.Current.Session["Email Address"] = null;
			HttpContext.Current.Session["Password"] = null;
			HttpContext.Current.Session["ImagePath"] = null;
			HttpContext.Current.Session["Admin"] = null;
		}
	}
}
