/*
 * Handles the public store pages, customer signup, login, search and contact messages. login1
 * looks up the account by email, checks the password with PasswordHash.Verify, then branches on
 * status. For admins it sets the session keys AdminController checks. For customers it sets CID
 * and Customer_name, and when TempData holds "laptopname" it creates a pending one-item order for
 * that product. Other actions delegate to the injected Ilaptopmodel or query laptopstoreEntities
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcApplication2.Models;


namespace MvcApplication2.Controllers
{
    public class HomeController : Controller
    {
        // GET: /Home/
        Ilaptopmodel laptop;
        public HomeController ( Ilaptopmodel l1)  // controller constructor injection
        {
            laptop = l1;

        }
        

        public ActionResult Index()
        {
                
            return View();
        }

        //
        // GET: /Home/about/

        public ActionResult about()
        {
            return View();
        }

        //
        // GET: /Home/polices/
        public ActionResult polices()
        {
            return View();
        }
        //
        // GET: /Home/contact/
        public ActionResult contact()
        {
            return View();
        }

        //
        // GET: /Home/products/
        public ActionResult products()
        {
            return View();
        }

        //
        // GET: /Home/login/
        public ActionResult login()
        {
            return View();
        }

        public ActionResult Signup()
        {
            return View();
        }

        //
        // GET: /Home/Login_signup/
        public ActionResult Login_Signup()
        {
            // Customer_name is set only by login1 on a customer login, so signed-in customers go
            // straight to the cart.
            if (Session["Customer_name"] != null)
            {
                return RedirectToAction("cart","Order");
            }

            List<category> cat = laptop.login_signup();
            
            ViewBag.category = cat;
            return View();
        }

        //
        // GET: /Home/logout/
        public ActionResult logout()
        {
            Session["customer_status"] = null;
            Session["Customer_name"] = null;
            Session["CID"] = null;
            return RedirectToAction("index", "Laptop");
        }

        //
        // GET: /Home/login1/
        public ActionResult login1(string email, string password)
        {

            laptopstoreEntities db = new laptopstoreEntities();

            login l = new login();
            
            try
            {
                // The email filter runs in the database. AsEnumerable moves the Verify check into
                // memory, because LINQ to Entities cannot translate that method. First throws when
                // nothing matches, and the catch sends the user back to login.
                l = db.logins.Where(x => x.email == email).AsEnumerable().Where(y => PasswordHash.Verify(password, y.password)).First();

                // A status other than "admin" or "customer" sets no session values and still ends
                // at the cart.
                if (l.status.Equals("admin"))
                {
                    Session["Admin_Id"] = l.Id;
                    Session["admin_status"] = "login";
                    Session["Admin_name"] = l.fname;
                    
                    return RedirectToAction("index", "Admin");


                }


                else if (l.status.Equals("customer"))
                {
                    TempData["customerid"] = l.Id;
                    Session["CID"] = l.Id;
                    Session["customer_status"] = "login";
                    Session["Customer_name"]=l.lname;
                    TempData.Keep("customerid");
                    TempData["customer_status"] = "login";


                    // A null value means no pending product, so a plain login goes to the cart
                    // without creating an order.
                    string prod_name = TempData["laptopname"] as string;
                    if (prod_name == null)
                    {

                        return RedirectToAction("cart", "Order");
                    }

                    // First throws when no product has this name, which ends in the login
                    // redirect.
                    product p = db.products.First(x => x.name == prod_name);

                    order o = new order();
                    o.cid = l.Id;
                    o.pid = p.pId;
                    o.date = DateTime.Today;
                    o.l_price = p.price;
                    o.product_name = p.name;
                    o.qantity = 1;
                    o.status = "pending";
                    // The price is stored as a string. A value like "45000" gives amount 45000,
                    // while a non-numeric price throws before Add, so no order is saved.
                    o.amount = int.Parse(p.price);
                    db.orders.Add(o);
                    db.SaveChanges();


                    // Keep retains the new order in TempData beyond the next request that reads
                    // it.
                    TempData["laptop_order"] = o;
                    TempData.Keep("laptop_order");



                }






            }
            catch (Exception e)
            {
                
                
                return RedirectToAction("login","Home");
                
            }
            


            
            return RedirectToAction("cart", "Order");
            
            
            
        }


        //
        // GET: /Home/search/
        public ActionResult search(string search ,string sel)
        {

            List<product> list = new List<product>();
            
            try 
	        {	        
                list = laptop.search(search,sel);

                int count = list.Count();
                var db = new laptopstoreEntities();
                var categories = from x in db.categories
                                 select x;
                ViewBag.category = categories.ToList();
               // An empty result redirects to search1. Any exception instead returns a JSON
               // message.
               if(count==0)
                {
                    return RedirectToAction("search1", "Home");
                        
                }
                return View(list);
	        }
	        catch (Exception e)
	        {
                
                
                return Json("no search results found", JsonRequestBehavior.AllowGet);
	        }
            
        }


        //
        // GET: /Home/search1/
        public ActionResult search1()
        {
         
            return View();
        }


        //
        // GET: /Home/sign/
        public ActionResult sign(login l)
        {
            // An invalid model is silently dropped, and the redirect to index happens either way.
            if (ModelState.IsValid)
            {
                l.status = "customer";
                laptop.save(l);
            }
            return RedirectToAction("index");
            
        }

        //
        // GET: /Home/doesUserNameExist/
        public JsonResult doesUserNameExist(string lname)
        {
            try
            {
                 var db=new laptopstoreEntities();

                // First throws when no login has this lname, so the method returns true for an
                // unused name and false for a taken one. Any other failure also yields true.
                var l=db.logins.First(x => x.lname == lname);
                
                
                
                    return Json(false, JsonRequestBehavior.AllowGet);
               
                 
            }
            catch (Exception e)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
                
            }
            

        }

        //
        // GET: /Home/contact1/
        public ActionResult contact1(string name, string email, string phone, string comments)
        {
            
            laptop.contact1(name, email, phone, comments);
            
            return RedirectToAction("index","Laptop");

        
        }


        
        

    
    
    }
}
