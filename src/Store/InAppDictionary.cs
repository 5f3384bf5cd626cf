/*
 * Holds the fixed product list and looks products up by game enum or by store id; either lookup
 * returns null when nothing matches.
 */
using System.Collections.Generic;

namespace Store
{
    /// <summary>
    /// The game's products: the full version only.
    /// </summary>
    public class InAppDictionary
    {
        private readonly List<AbstractProductData> _products = new List<AbstractProductData>
        {
            new NonConsumableProductData(InAppProduct.FullVersion, "full_version", true, "2.99", "USD", null)
        };

        public IEnumerable<AbstractProductData> Products => _products;

        public AbstractProductData GetObject(InAppProduct product)
        {
            return _products.Find(a => a.InApp == product);
        }

        /// <summary>
        /// Used with the id the store reports back; a null from here makes ComplitePurchase ignore
        /// the purchase.
        /// </summary>
        public AbstractProductData GetObject(string inAppId)
        {
            return _products.Find(a => a.InAppId == inAppId);
        }
    }
}
