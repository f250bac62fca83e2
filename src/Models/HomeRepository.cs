/*
 * Wraps a LINQ to SQL data context to save feedback and users and to query items by type. Inserts
 * are written at once by SubmitChanges, and lookups turn a failed query or a missing row into
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace term.Models
{
    public class HomeRepository
    {
       /// <summary>
       /// Each repository owns one context, which tracks every entity inserted through this
       /// instance.
       /// </summary>
       private  DataClasses1DataContext db = new DataClasses1DataContext();

       public void addComment(FeedBack obj)
       {
           db.FeedBacks.InsertOnSubmit(obj);
           db.SubmitChanges();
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
       public User AddUser(User obj)
       {
           db.Users.InsertOnSubmit(obj);
           db.SubmitChanges();
           // Reads the saved row back by UserName so the caller gets the stored entity.
           var f = db.Users.First(x => x.UserName == obj.UserName);
           return f;

       }
       public User checkAlreadyExist(User u)
       {
           

           try
           {
             // First throws when neither Email nor UserName matches; the catch turns that into
             // null, meaning no clash was found.
             var f = db.Users.First(x =>  x.Email==u.Email||x.UserName==u.UserName);
             return f;

           }
           catch
           {
               return null;
           }
       }
       public User userExist(User u)
       {
           try
           {
               // Loads every user into memory and compares them in C#, so the whole table is read
               // on each call.
               var allUsers = db.Users.ToList();

               foreach (User p in allUsers)
               {
                   if (p.UserName.Equals(u.Name) && p.Password.Equals(u.Password))
                   {
                       return p;
                   }
               }
               return null;
           }
           catch
           {
               return null;
           }
       }
    }
    
}
