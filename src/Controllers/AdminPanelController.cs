/*
 * Serves the admin area, and most actions first require a session User whose status is 1,
 * otherwise redirecting to the Home controller's Admin page. Adding an item spans several requests
 * that share session state. dress, shoes or jell store a type code, Submit keeps the posted Item
 * stamped with that code, and saveprofile saves the uploaded picture and keeps its file name.
 * AddToDb then joins the item and the picture name and hands them to the repository. The update,
 * delete and user pages read and change data through the IAdminRepository field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.IO;
using term.Models;

namespace term.Controllers {
    public class AdminPanelController : Controller {

        // Controller for admin

        private IAdminRepository inter = new AdminRepository();
        /// <summary>
        /// Session-backed item type code read by Submit. It is 0 until dress, shoes or jell sets 1,
        /// 2 or 3, and it is kept under the ItemType key, which is separate from the Type key the
        /// category views set.
        /// </summary>
        int type { get { return (Session["ItemType"] as int?) ?? 0; } set { Session["ItemType"] = value; } }
        /// <summary>
        /// Extensions accepted by saveprofile; the upload's extension is lower-cased before the
        /// lookup, so .PNG also passes.
        /// </summary>
        static readonly string[] pictureTypes = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        // GET: AdminPanel
        public ActionResult Index() {
            User u = (User)Session["User"];
            // This is the gate the admin actions share: a missing session user, or any status
            // other than 1, sends the browser to the admin login page.
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        // to load resources for dress item add view
        public ActionResult dress() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            // Remembered for Submit, which stamps it on the posted item, and then Add is shown.
            type = 1;
            return RedirectToAction("Add");
        }
        // to load resources for shoes item add view
        public ActionResult shoes() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            type = 2;
            return RedirectToAction("Add");
        }
        // to load resources for jell item add view
        public ActionResult jell() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            type = 3;
            return RedirectToAction("Add");
        }
        //add information in db
        public ActionResult AddToDb() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            // Relies on Submit and saveprofile having run earlier in this session, since the item
            // and the picture name come only from Session.
            Item item = (Item)Session["Item"];
            item.Picture = (string)Session["Image"];
            inter.addItem(item);
            return RedirectToAction("Type");
        }
        //submit information
        public ActionResult Submit(Item item) {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            System.Console.WriteLine(item.Price);
            System.Console.WriteLine(item.Name);
            // The type does not come from the form; it is the session code set by dress, shoes or
            // jell, or 0 if none of them ran.
            item.Type = type;
            // Kept until AddToDb; a later Submit replaces it.
            Session["Item"] = item;
            return RedirectToAction("Add");
        }
        public ActionResult Type() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        /*    Save uploaded item picture */
        public ActionResult saveprofile() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            string picturesPath = "~/Content/Items/";
            if (Request.Files.Count > 0) {
                HttpPostedFileBase file = Request.Files[0];
                // File names are numbered from the repository's picture count, so a count of 4
                // gives img5.
                int counter = inter.totalPictures() + 1;
                String fileName = "img" + counter + ".";
                // Empty uploads and non-picture uploads are skipped, which leaves any earlier
                // Session Image value in place.
                if (file != null && file.ContentLength > 0 && Array.IndexOf(pictureTypes, Path.GetExtension(file.FileName).ToLowerInvariant()) >= 0) {
                    String[] parts = Path.GetFileName(file.FileName).Split(new char[] { '.' });
                    // Takes the text after the last dot with its original case, so Red.Dress.PNG
                    // with a count of 4 becomes img5.PNG.
                    fileName += parts[parts.Length - 1];
                    // Maps the app-relative Content/Items folder to a disk path for the saved
                    // file.
                    String _path = Path.Combine(Server.MapPath(picturesPath), fileName);
                    file.SaveAs(_path);
                    // Only the file name is stored; AddToDb later copies it into the item's
                    // Picture.
                    Session["Image"] = fileName;
                }
            }
            return RedirectToAction("Add");
        }
        //to add an item
        public ActionResult Add() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        //to know picture id 
        public ActionResult Picture() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        //to read form data
        public ActionResult form() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }

        // update options
        public ActionResult Update() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            // Passes all items as the view model.
            return View(inter.getAllItems());
        }
        //get item to update
        public ActionResult getItem(int id) {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            Item item = inter.getItem(id);
            return View(item);
        }
        //update db
        public ActionResult UpdateDb(Item i) {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            inter.update(i);
            return RedirectToAction("Update");
        }
        //delete options
        public ActionResult Delete() {
            User u = (User)Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            return View(inter.getAllItems());
        }
        //form to delete data
        public ActionResult deleteForm(int id) {
            User u = (User) Session["User"];
            if (u == null || u.status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            inter.delete(id);
            return RedirectToAction("Delete");

        }
        //category view
        public ActionResult Category() {
            return View();
        }
        //Admin result view for dress category
        public ActionResult DressAdmin() {
            // Uses the Type key, not ItemType, so browsing a category does not change the type
            // used when adding items.
            Session["Type"] = 1;
            return View(inter.getItemsOfType(1));
        }
        //Admin result view for Jewellery category
        public ActionResult JewelleryAdmin() {
            Session["Type"] = 3;
            return View(inter.getItemsOfType(3));
        }
        //Admin result view for Shoe category
        public ActionResult ShoesAdmin() {
            Session["Type"] = 2;
            return View(inter.getItemsOfType(2));
        }
        //to sign out form admin section
        public ActionResult SignOut() {
            // Clears every session key, including User, so later admin actions redirect to the
            // login page.
            Session.Abandon();
            return RedirectToAction("Admin", "Home");
        }
        public ActionResult Users() {
            if (Session["User"] == null || ((User)Session["User"]).status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            // The signed-in admin's Id is passed on to getUserList.
            int id = ((User)Session["User"]).Id;
            List<User> users = inter.getUserList(id);
            return View(users);
        }
        public ActionResult DeleteUser(int id) {
            if (Session["User"] == null || ((User)Session["User"]).status != 1) {
                return RedirectToAction("Admin", "Home");
            }
            inter.deleteUser(id);
            return RedirectToAction("Users");
        }
    }

}
