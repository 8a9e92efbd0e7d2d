/*
 * Public-side data access: lists all categories, searches products by name or category text,
 * stores new logins with hashed passwords and saves contact-form messages. Each write is saved
 * immediately on the repository's own context.
 */
using System.Collections.Generic;
using System.Linq;

namespace MvcApplication2.Models
{
    public interface Ilaptopmodel
    {
        List<category> login_signup();
        List<product> search(string search, string sel);
        void save(login l);
        void contact1(string name, string email, string phone, string comments);
    }

    public class laptoprepositiry : Ilaptopmodel
    {
        laptopstoreEntities db = new laptopstoreEntities();

        public List<category> login_signup()
        {
            return db.categories.ToList();
        }

        // sel is the field the search form looks in: "category", else the product's name.
        public List<product> search(string search, string sel)
        {
            // With sel "category" and search "Game", products are kept whose category text
            // contains "Game". Any other sel, null included, searches the name instead.
            return db.products.Where(x => (sel == "category" ? x.category : x.name).Contains(search)).ToList();
        }

        public void save(login l)
        {
            // The plain password is replaced with the salt:hash form before saving, and status is
            // left as the caller set it.
            l.password = PasswordHash.Hash(l.password);
            db.logins.Add(l);
            db.SaveChanges();
        }

        public void contact1(string name, string email, string phone, string comments)
        {
            db.contacts.Add(new contact { name = name, email = email, phone = phone, comments = comments });
            db.SaveChanges();
        }
    }
}
