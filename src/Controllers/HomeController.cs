/*
 * Handles the public pages: category listings, feedback, login and account creation. Feedback,
 * login, the listings and ExitUser use the LINQ to SQL data context directly, while HomePage adds
 * users through HomeRepository. A successful login or sign-up puts the User in Session["User"],
 * which the admin and user areas read. Status 1 routes to the admin panel and status 0 routes to
 * the user area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using term.Models;

namespace term.Controllers {
    public class HomeController : Controller {
        DataClasses1DataContext db = new DataClasses1DataContext();
        private HomeRepository repository = new HomeRepository();
        public ActionResult Index() {
            return View();
        }

        public ActionResult Offers() {
            return View();
        }
        public ActionResult About() {
            return View();
        }
        public ActionResult Contact() {
            return View();
        }
        //add feedback
        public ActionResult Feedback() {
            return View();
        }
        //in feedback page add feedback in database
        public ActionResult AddFeedBack(FeedBack f) {
            // The queued insert is written only when SubmitChanges runs.
            db.FeedBacks.InsertOnSubmit(f);
            db.SubmitChanges();
            return RedirectToAction("Feedback");
        }
        //login page for admin
        public ActionResult Admin() {
            return View();
        }
        //log in for normal users if any requirements satisfied 
        public ActionResult LogIn(User u) {

            User user = null;
            try {
                // Loads all users and scans them in order. The first row whose UserName equals the
                // posted Name and whose Password equals the posted Password wins.
                List<User> users = db.Users.ToList();
                foreach (User item in users) {
                    if (item.UserName.Equals(u.Name) && item.Password.Equals(u.Password)) {
                        user = item;
                        break;
                    }
                }
            }
            catch {
                // Any failure while loading or comparing, such as a null stored user name, sends
                // the visitor back to the home page without signing in.
                return RedirectToAction("Index", "Home");
            }
            if (user != null)
            {
                // Status picks the area: 1 goes to the admin panel, 0 goes to the user area, and
                // any other value is handled like a failed login.
                if (user.status == 1)
                {
                    Session["User"] = user;
                    return RedirectToAction("Index", "AdminPanel");
                }
                else if (user.status == 0)
                {
                    Session["User"] = user;
                    return RedirectToAction("Index", "User");
                }
                else
                    return RedirectToAction("Index", "Home");
            }
            else
                return RedirectToAction("Index", "Home");
        }
        //get data from home page
        public ActionResult HomePage(User u) {
            // New accounts are created with status 0, whatever the form sent.
            u.status = 0;
            User user;
            try {
                // First throws when nothing matches, and the catch turns that into null, meaning
                // the email and user name are both free; other query errors end the same way.
                user = db.Users.First(x => (x.Email == u.Email) || (x.UserName == u.UserName));
            }
            catch {
                user = null;
            }
            if (user != null)
            {
                message = "Username or email Already in use........";
                // The CreateAccount view is rendered directly, so the message reaches it through
                // ViewBag.print.
                ViewBag.print = message;
                return View("CreateAccount");
            }
            else {
                user = u;
                message = null;
                // Stores whatever AddUser returns as the session user.
                Session["User"] = repository.AddUser(user);
                return RedirectToAction("Index", "User");
            }
        }
        private string message;

        //get dress data
        public ActionResult Dress() {
            Session["Type"] = 1;
            int id = 1;
            List<Item> m = new List<Item>();
            try {
                // Type 1 is the dress code used by AdminPanel as well; a failed query passes a
                // null model to the view.
                m = db.Items.Where(x => x.Type == id).Select(x => x).ToList();
            }
            catch {
                m = null;
            }
            return View(m);
        }
        //get jewellery data
        public ActionResult Jewellery() {
            Session["Type"] = 3;
            int id = 3;
            List<Item> m = new List<Item>();
            try {
                m = db.Items.Where(x => x.Type == id).Select(x => x).ToList();
            }
            catch {
                m = null;
            }
            return View(m);
        }
        // get shoes data
        public ActionResult Shoes() {
            Session["Type"] = 2;
            int id = 2;
            List<Item> m = new List<Item>();
            try {
                m = db.Items.Where(x => x.Type == id).Select(x => x).ToList();
            }
            catch {
                m = null;
            }
            return View(m);
        }
        public ActionResult CreateAccount()
        {
            // With valid model state the form is shown with an empty message; otherwise the
            // browser is redirected to this same action.
            if (ModelState.IsValid)
            {
                message = null;
                ViewBag.message = message;
                return View();
            }
            return RedirectToAction("CreateAccount");
        }

        //check username and show it
        public JsonResult CheckUserName() {
            string userName = Request["UserName"];
            try {
                // A result of true means the name is already taken. First throws when no user
                // matches, which gives false, and any other error also gives false.
                User user = db.Users.First(x => x.UserName.Equals(userName));
                // AllowGet lets this check answer GET requests, which JSON results refuse by
                // default.
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            catch (Exception) {
                return Json(false, JsonRequestBehavior.AllowGet);
            }

        }

        //to exit createAccount page
        public ActionResult ExitUser(User u) {
            u.status = 0;
            User user;
            try
            {
                user = db.Users.First(x => (x.Email == u.Email) || (x.UserName == u.UserName));
            }
            catch {
                user = null;
            }
            if (user != null) {
                message = "Username or email Already in use........";
                ViewBag.print = message;
                return View("CreateAccount");
            }
            // Unlike HomePage, this action inserts the user through the data context rather than
            // through the repository.
            db.Users.InsertOnSubmit(u);
            db.SubmitChanges();
            // Re-reads the saved row by user name so the session holds the stored record.
            Session["User"] = db.Users.First(x => x.UserName == u.UserName);
            return RedirectToAction("Index","User");
        }
    }

}
