using System.Collections.Generic;
using System.Linq;

namespace term.Models {
    public class AdminRepository : IAdminRepository {
        private DataClasses1DataContext db = new DataClasses1DataContext();
        public void addItem(Item obj) {
            db.Items.InsertOnSubmit(obj);
            db.SubmitChanges();
        }
        public List<Item> getItemsOfType(int id) {
            return db.Items.Where(x => x.Type == id).ToList();
        }
        public Item getItem(int id) {
            // First throws InvalidOperationException when no item has this id, so update and
            // delete also throw for an unknown id.
            return db.Items.First(x => x.Id == id);
        }
        public int totalPictures() {
            return db.Items.Count();
        }
        public List<Item> getAllItems() {
            return db.Items.ToList();
        }
        public void update(Item a) {
            // Only these four fields are copied onto the tracked row, and the Id always comes from
            // the loaded item.
            Item item = getItem(a.Id);
            item.Name = a.Name;
            item.Price = a.Price;
            item.Type = a.Type;
            item.Picture = a.Picture;
            db.SubmitChanges();
        }
        public void delete(int id) {
            db.Items.DeleteOnSubmit(getItem(id));
            db.SubmitChanges();
        }
        public List<User> getUserList(int id) {
            return db.Users.Where(x => x.Id != id).ToList();
        }
        public void deleteUser(int id) {
            db.Users.DeleteOnSubmit(db.Users.First(x => x.Id == id));
            db.SubmitChanges();
        }
    }
}
