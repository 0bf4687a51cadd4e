/*
 * Public pages, signup, login, secret-question password recovery and quiz loading. Users are
 * fetched with db.Users.Find on UserName, their key. Signup and login copy account fields into the
 * session through User.Session_Start, and Logout clears them with end_Session. Recovery runs
 * getPass, which stores Session["UserID"], then ChangePass, which reads it. Check also sets
 * Session["Admin"], which AdminController requires.
 */
using Quizely.Models;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Quizely.Controllers
{
	public class HomeController : Controller
	{
		private DatabaseEntitie db = new DatabaseEntitie();
		private AdminController ad = new AdminController();
		/// <summary>
		/// Overwritten by several actions as a lookup result; Logout only calls end_Session, which
		/// works on the current request's session rather than this object's fields.
		/// </summary>
		private User u1 = new User();

		public ActionResult Index()
		{
			return View();
		}

		public ActionResult about()
		{
			return View();
		}

		public ActionResult psycho()
		{
			return View();
		}

		public ActionResult personality()
		{
			return View(db.Games.ToList());
		}

		public ActionResult iq()
		{
			return View(db.Games.ToList());
		}

		public ActionResult signup()
		{
			return View();
		}

		public ActionResult login()
		{
			return View();
		}

		public ActionResult ResetPass()
		{
			return View();
		}

		public ActionResult WelcomeUser()
		{
			return View();
		}

		public ActionResult RCheck()
		{
			return View();
		}

		public ActionResult Logout()
		{
			u1.end_Session();
			return RedirectToAction("Index", "Home");
		}

		[HttpPost]
		public ActionResult signup(User u)
		{
			// A taken name adds a model error, so IsValid below fails and the form is shown again.
			u1 = db.Users.Find(u.UserName);

			if (u1 != null)
			{
				ModelState.AddModelError("UserName", "This user name is taken");
			}

			if (ModelState.IsValid)
			{
				// Same upload handling as AdminController.AddQuiz, but files go to ~/UserFiles and
				// a bad extension redisplays the form with an error.
				for (int i = 0; i < Request.Files.Count; i++)
				{
					HttpPostedFileBase file = Request.Files[i];
					string fileName = Guid.NewGuid() + Path.GetExtension(file.FileName).ToLower();

					if (!new[] { ".png", ".jpg", ".jpeg", ".gif" }.Contains(Path.GetExtension(fileName)))
					{
						ModelState.AddModelError("", "The picture must be a png, jpg or gif file");
						return View(u);
					}

					// save image
					file.SaveAs(Server.MapPath("~/UserFiles/" + fileName));

					// Save Path for image
					u.filePath = u.filePath + fileName;
				}

				u.SQues = Request["secretquestion"];

				db.Users.Add(u);
				db.SaveChanges();
				// Session_Start reads its argument, so the new account's fields land in the
				// session.
				u.Session_Start(u);
				return RedirectToAction("Index");
			}
			return View(u);
		}

		/// <summary>
		/// Returns JSON true when a user with this name exists, false otherwise; CheckUserName does
		/// the same from the raw request field.
		/// </summary>
		public ActionResult Find(User u)
		{
			var User_data = db.Users.Find(u.UserName);

			if (User_data == null)
			{
				return Json(false, JsonRequestBehavior.AllowGet);
			}
			return Json(true, JsonRequestBehavior.AllowGet);
		}

		public ActionResult FPASS()
		{
			return View();
		}

		[HttpPost]
		public ActionResult getPass(User user)
		{
			u1 = db.Users.Find(user.UserName);

			if (u1 == null)
			{
				return HttpNotFound();
			}

			user.SQues = Request["secretquestion"];

			// Question and answer must both match exactly (case-sensitive string equality); on
			// success the name is kept for ChangePass.
			if (user.SQues == u1.SQues && user.SAns == u1.SAns)
			{
				Session["UserID"] = user.UserName;
				return RedirectToAction("ResetPass", "Home");
			}
			return RedirectToAction("RCheck", "Home");
		}

		[HttpPost]
		public ActionResult Check(User user)
		{
			user.SQues = Request["secretquestion"];

			var User_data = db.Users.Find(user.UserName);

			if (User_data == null)
			{
				return View();
			}

			if (user.Password == User_data.Password)
			{
				User_data.Session_Start(User_data);
				return RedirectToAction("WelcomeUser", "Home");
			}

			// When the user's own password fails, the AdminPassword app setting is accepted for
			// any existing user name and also grants the Admin flag.
			if (user.Password == ConfigurationManager.AppSettings["AdminPassword"])
			{
				User_data.Session_Start(User_data);
				Session["Admin"] = true;
				return RedirectToAction("AdminPanel", "Admin");
			}

			return View();
		}

		[HttpPost]
		public ActionResult ChangePass(User user)
		{
			// Depends on Session["UserID"] from a successful getPass; if no user matches, it
			// redirects to RCheck.
			string id = (string)Session["UserID"];

			u1 = db.Users.Find(id);

			if (u1 == null)
			{
				return RedirectToAction("RCheck", "Home");
			}

			// Only Password's validity is checked, so other required User fields absent from the
			// reset form don't block the change.
			if (!ModelState.IsValidField("Password"))
			{
				return View("ResetPass");
			}

			u1.Password = user.Password;
			db.Entry(u1).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
			db.SaveChanges();

			return RedirectToAction("login", "Home");
		}

		public JsonResult CheckUserName()
		{
			string uname = Request["UserName"];
			var User_data = db.Users.Find(uname);

			if (User_data == null)
			{
				return Json(false, JsonRequestBehavior.AllowGet);
			}
			else
			{
				return Json(true, JsonRequestBehavior.AllowGet);
			}
		}

		/// <summary>
		/// Returns true when no user has this name, that is, when the name is free.
		/// </summary>
		public bool IsExist(string UserName)
		{
			u1 = db.Users.Find(UserName);

			if (u1 == null)
			{
				return true;
			}

			return false;
		}

		public ActionResult GameResult()
		{
			// Next's upper bound is exclusive, so the score is 10 to 98.
			ViewBag.Res = new Random().Next(10, 99);
			return View();
		}

		public ActionResult LoadGamePage(int id)
		{
			// Loads only the questions whose GameId equals id.
			return View(db.Questions.Where(q1 => q1.GameId == id).ToList());
		}
	}
}
