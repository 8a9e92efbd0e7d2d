/*
 * Serves laptop catalogue pages from the laptopstoreEntities database context. Listing actions
 * filter products by category, detail actions look a product up by name, and Rating adds a score
 * to one product. Each action creates its own context and puts every category row into
 * ViewBag.category. get_record1 stores the product name in Session, and Rating later reads it to
 * pick the product to update, so a detail page must be opened first in the same session. Ratings
 * are kept as a running total and a count, which are averaged when a detail page loads.
 */
using MvcApplication2.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace MvcApplication2.Controllers
{
    public class LaptopController : Controller
    {
        public ActionResult hp()
        {
            laptopstoreEntities Entity = new laptopstoreEntities();
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            // The filter is an exact string match on "Hp", and the query runs only when ToList is
            // called at return.
            IQueryable<product> query = Entity.products.Select(x => x).Where(y => y.category == "Hp");
            ViewBag.query = "/Laptop/get_record1?p.name";
            ViewBag.image = "~/images/p.image";
            return View(query.ToList());
        }
        /// <summary>
        /// Copies the query values into ViewBag for display and returns 404 when no product name
        /// matches exactly. It sets no Session value, so a later Rating uses whatever name an
        /// earlier get_record1 stored.
        /// </summary>
        public ActionResult get_record(string name, string type,string gen, string price)
        {
            ViewBag.name = name;
            ViewBag.ltype = type;
            ViewBag.lgen = gen;
            ViewBag.lprice = price;
            laptopstoreEntities Entity = new laptopstoreEntities();
            product query = Entity.products.FirstOrDefault(x => x.name.Equals(name));
            if (query == null)
                return HttpNotFound();
            ViewBag.specs = query.specification;
            // Keep lets the TempData entry survive being read, so it outlasts the next request
            // that reads it.
            TempData["laptopname"] = name;
            TempData.Keep("laptopname");
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            return View();
        }
        public ActionResult Rating(string rating)
        {
            // int.Parse throws on null or non-numeric input, before any database work happens.
            int r = int.Parse(rating);
            laptopstoreEntities laptopDB = new laptopstoreEntities();
            String productName = Session["laptopname"] as string;
            // First throws when no product matches, including when Session holds no name because
            // get_record1 was never visited.
            product query = laptopDB.products.First(x => x.name == productName);
            // Both totals grow together so that rating divided by ratecount stays the average. For
            // example, a total of 10 over 3 ratings plus a new 4 becomes 14 over 4.
            query.ratecount = query.ratecount + 1;
            query.rating = query.rating + r;
            laptopDB.Entry(query).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            laptopDB.SaveChanges();
            return View();
        }
        public ActionResult get_record1(string name)
        {
            ViewBag.name = name;
            laptopstoreEntities Entity = new laptopstoreEntities();
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            product query = Entity.products.FirstOrDefault(x => x.name.Equals(name));
            if (query == null)
                return HttpNotFound();
            ViewBag.specs = query.specification;
            Session["laptopname"] = name;
            // The zero check avoids dividing by zero for a product that has never been rated.
            Session["Rating"] = query.ratecount == 0 ? 0 : query.rating / query.ratecount;
            TempData["laptopname"] = name;
            TempData.Keep("laptopname");
            return View(query);
        }
        public ActionResult dell()
        {
            laptopstoreEntities Entity = new laptopstoreEntities();
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            IQueryable<product> query = Entity.products.Select(x => x).Where(y => y.category == "Dell");
            return View(query.ToList());
        }
        public ActionResult acer()
        {
            laptopstoreEntities Entity = new laptopstoreEntities();
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            // Loads only the categories and passes no products to the view.
            return View();
        }
        public ActionResult index()
        {
            laptopstoreEntities laptopDB = new laptopstoreEntities();
            IQueryable<product> query = laptopDB.products.Select(x => x).Where(y => y.category == "Hp");
            ViewBag.category = laptopDB.categories.Select(x => x).ToList();
            ViewBag.query = "/Laptop/get_record1?p.name";
            ViewBag.image = "~/images/p.image";
            return View(query.ToList());
        }

        /// <summary>
        /// Any category string is accepted. An unknown one gives an empty list, not a 404.
        /// </summary>
        public ActionResult index1(string category_name)
        {
            laptopstoreEntities Entity = new laptopstoreEntities();
            IQueryable<product> query = Entity.products.Select(x => x).Where(y => y.category == category_name);
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            ViewBag.query = "/Laptop/get_record1?p.name";
            ViewBag.image = "~/images/p.image";
            return View(query.ToList());
        }
        public ActionResult master()
        {
            laptopstoreEntities Entity = new laptopstoreEntities();
            ViewBag.category = Entity.categories.Select(x => x).ToList();
            return View();
        }
    }
}
