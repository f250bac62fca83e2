/*
 * Declares what an admin repository must offer: adding, reading, counting, updating and deleting
 * items, and listing or deleting users.
 */
using System.Collections.Generic;
using System.Web;

namespace term.Models
{
    public interface IAdminRepository
    {
        void addItem(Item obj);
        List<Item> getItemsOfType(int id);
        Item getItem(int id);
        int totalPictures();
        List<Item> getAllItems();
        void update(Item a);
        void delete(int id);
        List<User> getUserList(int id);
        void deleteUser(int id);
    }
}
