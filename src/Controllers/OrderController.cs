/*
 * Shows the cart: the orders that the repository passed to the constructor returns for the
 * customer id in session.
 */
using System.Web.Mvc;
using MvcApplication2.Models;

namespace MvcApplication2.Controllers
{
    public class OrderController : Controller
    {
        IOrderRepository order;

        public OrderController(IOrderRepository o)
        {
            order = o;
        }

        //
        // GET: /Order/cart/
        public ActionResult cart()
        {
            // With no int stored under CID in session, customer id 0 is queried.
            return View(order.cart(Session["CID"] as int? ?? 0));
        }
    }
}
