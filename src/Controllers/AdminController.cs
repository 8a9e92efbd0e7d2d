/*
 * Serves the admin area: product and category maintenance, today's orders, customer comments, the
 * admin profile and logout. Before any action runs, OnActionExecuting lets it through only when
 * Session["admin_status"] is "login", which HomeController.login1 sets for admin accounts. The one
 * exception is a signup action while no admin account exists yet. Most actions delegate to the
 * injected IAdminRepositry, while a few query laptopstoreEntities directly. Many catch any
 * exception and redirect to index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcApplication2.Models;

namespace MvcApplication2.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Repository instance supplied by Ninject through the constructor, using the
        /// IAdminRepositry binding.
        /// </summary>
        IAdminRepositry ad;

        public AdminController(IAdminRepositry ar) // controller constructor injection
        {
            ad = ar;
        }

        // Only a logged-in admin opens the Admin pages; while the store has no admin, the first one may sign up.
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // The "as string" cast yields null when the key is missing, so an unauthenticated
            // session falls through to the first-admin check.
            if (Session["admin_status"] as string == "login")
                return;
            // After ToLower, both "Signup" and "signup1" match. The && short-circuits, so the
            // database is queried only for those names. For example, "signup1" with no login row
            // of status "admin" runs, but once one admin exists it is redirected to Home/login.
            bool firstAdmin = filterContext.ActionDescriptor.ActionName.ToLower().StartsWith("signup") && !new laptopstoreEntities().logins.Any(x => x.status == "admin");
            if (!firstAdmin)
                filterContext.Result = RedirectToAction("login", "Home");
        }

       

        //
        // GET: /Admin/
        public ActionResult index()
        {
            return View();
        }

        //product
        //
        // GET: /Admin/add_product
        public ActionResult add_product()
        {
            return View();
        }

        //
        // GET: /Admin/update

        public ActionResult update()
        {
            List<product> p = ad.update();
           
            return View(p);
        }


        //
        // GET: /Admin/update_product
        public ActionResult update_product(string pId)
        {
            // int.Parse throws on a null or non-numeric pId, and nothing here catches it.
            int id = int.Parse(pId);
            product P = ad.update_product(id);            
            return View(P);
        }

        //
        // GET: /Admin/Edit
        public ActionResult edit(product p)
        {

            int productid = p.pId;
            var entity = new laptopstoreEntities();
            // First throws when no product has this id. Copying the stored image keeps the saved
            // picture name instead of whatever the model binder put in p.image.
            var item = entity.products.First(it => it.pId == productid);
            p.image = item.image;
            
            ad.Edit(p);
            
            // Renders the Index view directly rather than redirecting, so the URL stays on edit.
            return View("Index");
        }


        //
        // GET: /Admin/dalete_product
        public ActionResult dalete_product()
        {
            return View();
        }



        //
        // GET: /Admin/dalete_product1

        public ActionResult dalete_product1(string pId)
        {
            int id = int.Parse(pId);

            try
            {
                
                // Any failure redirects to index. Success renders the dalete_product1 view.
                ad.delete_product(id);
            }
            catch (Exception e)
            {
                return RedirectToAction("index");                
            }
            
            return View();
        }

        //sign up

        public ActionResult Signup()
        {
            return View();
        }

        //
        // GET: /Admin/signup1

        public ActionResult signup1(login l)
        {

            try
            {
                // A true result goes back to Signup and false goes to index. A thrown exception is
                // swallowed and also ends on index.
                bool result = ad.signup(l);
                
                if (result==true)
                {
                    return RedirectToAction("Signup");
                }
                else
                {
                    return RedirectToAction("index");
                }

            }
            catch (Exception e)
            {
                
                
            }
            return RedirectToAction("index");
            


        }

        //
        // POST: /Admin/add

        [HttpPost]
        public ActionResult add(product p)
        {
            try 
	        {
                
                // Each uploaded file is saved under ~/images with its client file name, and
                // p.image ends up holding the last file's name. With no files, p.image keeps its
                // bound value.
                for (int i = 0; i < Request.Files.Count; i++)
                {

                    HttpPostedFileBase file = Request.Files[i];
                    string fileName = System.IO.Path.GetFileName(file.FileName);
                    file.SaveAs(Server.MapPath("~/images/" + fileName));
                    

                    p.image = fileName;
                }
                // New products always start as available, with zero rating and zero rating count.
                p.status = "available";
                p.rating = 0;
                p.ratecount = 0;
                ad.Add(p);
            }
            catch (Exception e)
            {
                return RedirectToAction("index");
	        }
            return RedirectToAction("index");
             
        }


        //
        // GET: /Admin/category1
        public ActionResult category1()
        {            
            return View();
        }

        //
        // GET: /Admin/add_category

        public ActionResult add_category(category c)
        {
            try 
	        {
                ad.Add_category(c);
	        }
	        catch (Exception e)
	        {	
		        
                return RedirectToAction("index");
	        } 
            return RedirectToAction("index");
        }


        //
        // GET: /Admin/delete_cat

        public ActionResult delete_cat()
        {
            return View();
        }


        //
        // GET: /Admin/delete_category

        public ActionResult delete_category(string catId)
        {
            // The parse sits outside the try, so a bad catId is not turned into a redirect.
            int id = int.Parse(catId);
            try 
	        {	        
                  ad.Delete_category(id);
	        }
	        catch (Exception e)
	        {
		       return RedirectToAction("index");
	        }
            return RedirectToAction("index");
        }


        //
        // GET: /Admin/u_category

        public ActionResult u_category()
        {
            List<category> c1= ad.Update_category();
            
            
            return View(c1);
        }


        //
        // GET: /Admin/u_category1
        public ActionResult U_category1(string catId)
        {
            int id = int.Parse(catId);
            category c = new category();
            try
            {
                c = ad.Update_category1(id);
            }
            catch (Exception e)
            {
                return RedirectToAction("index");
            }
            return View(c);
            
        }

        //
        // GET: /Admin/u_category2

        public ActionResult u_category2(category c)
        {
            // There is no try here, so a repository failure propagates instead of redirecting.
            ad.Update_category2(c);
            return View("Index");
        }

        //
        // GET: /Admin/v_category

        public ActionResult v_category()
        {
            List<category> cat=new List<category>();
            try
            {
                cat = ad.View_category();
            }
            catch (Exception e)
            {
                return RedirectToAction("index");
                
            }
            return View(cat);
        }

        //
        // GET: /Admin/Neworders

        public ActionResult Neworders()
        {

            laptopstoreEntities db = new laptopstoreEntities();
            // DateTime.Today is midnight of the current day, so only orders whose stored date
            // equals that exact value match. login1 stores DateTime.Today for new orders.
            var todaysOrders = (from x in db.orders
                                where x.date ==DateTime.Today
                                select x).ToList();

            
            List<login> customers = new List<login>();
            // Runs one query per order. A customer with two orders today is added twice, so the
            // list follows the order sequence.
            foreach (var o1 in todaysOrders)
            {
                var customer = from x in db.logins
                               where x.Id == o1.cid
                               select x;
                customers.AddRange(customer.ToList());
                
            }
            ViewBag.customer_name = customers;


            return View(todaysOrders);
        }

        //
        // GET: /Admin/Newcomments

        public ActionResult Newcomments()
        {
            List<contact> cc = ad.Newcomments();
            return View(cc);
        }
        public ActionResult Profile1()
        {
            login l=new login();
            
            try
            {
                var db = new laptopstoreEntities();
                // Unboxing a null Session["Admin_Id"] to int throws, which the catch turns into
                // the index view.
                int admin_id=(int)Session["Admin_Id"];
                
                l = db.logins.First(x => x.Id == admin_id);
                

            }
            catch (Exception e)
            {
                return View("index");
            }
            return View(l);
        }
        public ActionResult Logout()
        {
            // The status is set to "logout" rather than removed. The filter accepts only "login",
            // so later admin requests are redirected.
            Session["admin_status"] = "logout";
            Session["Admin_name"] = null;
            Session["Admin_Id"] = null;
            return RedirectToAction("index", "Laptop");
        }
        
    }
}
