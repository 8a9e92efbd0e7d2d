/*
 * Admin-side data access: listing, fetching, editing, adding and deleting products and categories,
 * reading contact messages, and registering admin logins with hashed passwords. Each repository
 * instance works through its own context, so entities it returns stay tracked by that context, and
 * every write method saves at once.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace MvcApplication2.Models
{
    public interface IAdminRepositry
    {
        List<product> update();
        product update_product(int id);
        void Edit(product p);
        void delete_product(int id);
        bool signup(login l);
        void Add(product p);
        void Add_category(category c);
        void Delete_category(int id);
        List<category> Update_category();
        category Update_category1(int id);
        void Update_category2(category c);
        List<category> View_category();
        List<contact> Newcomments();
    }

    public class AdminRepositry : IAdminRepositry
    {
        laptopstoreEntities db = new laptopstoreEntities();

        public List<product> update()
        {
            return db.products.ToList();
        }

        public product update_product(int id)
        {
            // First throws InvalidOperationException when no product has that id, and
            // delete_product goes through this lookup too.
            return db.products.First(x => x.pId == id);
        }

        public void Edit(product p)
        {
            // Marking the entity as Modified attaches p and writes all its columns, keyed by pId.
            // If this context already tracks a different instance with the same key, this call
            // throws.
            db.Entry(p).State = EntityState.Modified;
            db.SaveChanges();
        }

        public void delete_product(int id)
        {
            db.products.Remove(update_product(id));
            db.SaveChanges();
        }

        public bool signup(login l)
        {
            // status is forced to admin, and the plain password is replaced by a salted hash
            // before the row is added.
            l.status = "admin";
            l.password = PasswordHash.Hash(l.password);
            db.logins.Add(l);
            // Gives true only when exactly one row was written.
            return db.SaveChanges() == 1;
        }

        public void Add(product p)
        {
            db.products.Add(p);
            db.SaveChanges();
        }

        public void Add_category(category c)
        {
            db.categories.Add(c);
            db.SaveChanges();
        }

        public void Delete_category(int id)
        {
            // The category is loaded first, so an unknown id throws from First before anything is
            // removed.
            db.categories.Remove(Update_category1(id));
            db.SaveChanges();
        }

        public List<category> Update_category()
        {
            return db.categories.ToList();
        }

        public category Update_category1(int id)
        {
            return db.categories.First(x => x.catId == id);
        }

        public void Update_category2(category c)
        {
            db.Entry(c).State = EntityState.Modified;
            db.SaveChanges();
        }

        public List<category> View_category()
        {
            return db.categories.ToList();
        }

        public List<contact> Newcomments()
        {
            return db.contacts.ToList();
        }
    }
}
