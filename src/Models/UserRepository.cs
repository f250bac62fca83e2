/*
 * Defines the user-facing repository contract and a LINQ to SQL implementation that saves feedback
 * and reads items by id, by type or under a price limit. The list methods return null instead of
 * throwing when the query fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace term.Models
{
    public interface IUserRepository
    {
       
        void addComment(FeedBack obj);
        Item getItem(int id);
        List<Item> getItemsOfType(int id);
        List<Item> getPrice(int price);
    }
    public class UserRepository:IUserRepository
    {
        private DataClasses1DataContext db = new DataClasses1DataContext();
        public void addComment(FeedBack obj)
        {
            db.FeedBacks.InsertOnSubmit(obj);
            db.SubmitChanges();
        }
        public Item getItem(int id)
        {
            
               // First throws when no item has this id, and nothing here catches it, so the
               // exception reaches the caller.
               return  db.Items.First(x => x.Id == id);

            
          
        }
        public List<Item> getItemsOfType(int id)
        {
            try
            {
                var list = db.Items
                            .Where(x => x.Type == id)
                            .Select(x => x).ToList();

                return list;
            }
            catch
            {
                return null;
            }

        }
        public List<Item> getPrice(int price)
        {
            try
            {
                var list = new List<Item>();
                
                // The limit is inclusive: with price 100, items priced exactly 100 are returned;
                // the query runs when the loop below enumerates it.
                var all = db.Items.Where(x => x.Price <= price).Select(x => x);
                foreach (Item a in all)
                {
                    list.Add(a);
                }
                return list;
            }
            catch
            {
                return null;
            }
        }

    }
}
