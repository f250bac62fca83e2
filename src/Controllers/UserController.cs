using System.Web.Mvc;
using term.Models;

namespace term.Controllers {
    /// <summary>
    /// Every action repeats the same check: with no User in the session it redirects to Home/Admin
    /// and runs nothing else.
    /// </summary>
    public class UserController : Controller {

        // Controller for logged-in users

        private IUserRepository inter = new UserRepository();
        // GET: User
        public ActionResult Index() {
            // The session entry is cast, so anything other than a User stored under "User" throws
            // rather than redirecting.
            User u = (User)Session["User"];
            if (u == null) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        //items of a category
        public ActionResult getItem2(int id) {
            User u = (User)Session["User"];
            if (u == null) {
                return RedirectToAction("Admin", "Home");
            }
            return View(inter.getItemsOfType(id));
        }
        //one item
        public ActionResult getItem(int id) {
            User u = (User)Session["User"];
            if (u == null) {
                return RedirectToAction("Admin", "Home");
            }
            return View(inter.getItem(id));
        }
        //items up to a price
        public ActionResult getPrice(int price) {
            User u = (User)Session["User"];
            if (u == null) {
                return RedirectToAction("Admin", "Home");
            }
            return View(inter.getPrice(price));
        }
        //add a comment
        public ActionResult addComment(FeedBack f) {
            User u = (User)Session["User"];
            if (u == null) {
                return RedirectToAction("Admin", "Home");
            }
            inter.addComment(f);
            // Redirecting after the post means that a browser refresh reloads Index rather than
            // adding the comment again.
            return RedirectToAction("Index");
        }
    }
}
