/*
 * Fetches the cart as all order rows with a matching cid, read through the repository's own
 * context.
 */
using System.Collections.Generic;
using System.Linq;

namespace MvcApplication2.Models
{
    public interface IOrderRepository
    {
        List<order> cart(int cid);
    }

    public class OrderRepositry : IOrderRepository
    {
        laptopstoreEntities db = new laptopstoreEntities();

        public List<order> cart(int cid)
        {
            // A cid with no orders, such as 0, yields an empty list.
            return db.orders.Where(x => x.cid == cid).ToList();
        }
    }
}
