/*
 * Admin pages for listing, deleting and adding quiz games, all gated by a session flag.
 * OnActionExecuting runs before every action and redirects to Home login unless Session["Admin"]
 * is set, which HomeController.Check sets on admin login. AddQuiz stores uploaded images under
 * /images with random names, then saves the game with its category.
 */
using Quizely.Models;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Quizely.Controllers
{
	public class AdminController : Controller
	{
		private DatabaseEntitie db = new DatabaseEntitie();

		/// <summary>
		/// Setting filterContext.Result short-circuits the request, so no action body runs while
		/// the flag is missing.
		/// </summary>
		protected override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			if (Session["Admin"] == null)
			{
				filterContext.Result = RedirectToAction("login", "Home");
			}
		}

		public ActionResult Index()
		{
			return View();
		}

		public ActionResult AdminPanel()
		{
			return View();
		}

		public ActionResult Delete()
		{
			return View(db.Games.ToList());
		}

		/// <summary>
		/// Returns 404 when no game has this id; otherwise removes it and goes back to the list.
		/// </summary>
		public ActionResult DeleteConfirm(int id)
		{
			var game = db.Games.Find(id);

			if (game == null)
			{
				return HttpNotFound();
			}

			db.Games.Remove(game);
			db.SaveChanges();

			return RedirectToAction("Delete", "Admin");
		}

		public ActionResult Added()
		{
			return View();
		}

		public ActionResult AddGame()
		{
			return View();
		}

		public ActionResult AddQuiz(Game game)
		{
			// Each upload gets a GUID name keeping its lowercased extension. The first file with
			// another extension returns the AddGame view, leaving earlier files on disk and the
			// game unsaved. Names are appended to image with no separator.
			for (int i = 0; i < Request.Files.Count; i++)
			{
				HttpPostedFileBase file = Request.Files[i];
				string fileName = Guid.NewGuid() + Path.GetExtension(file.FileName).ToLower();

				if (!new[] { ".png", ".jpg", ".jpeg", ".gif" }.Contains(Path.GetExtension(fileName)))
				{
					return View("AddGame");
				}

				// save image
				file.SaveAs(Server.MapPath("/images/" + fileName));

				// Save Path for image
				game.image = game.image + fileName;
			}

			// save Category

			game.Category = Request["catagory"];

			db.Games.Add(game);
			db.SaveChanges();

			return RedirectToAction("Added", "Admin");
		}
	}
}
