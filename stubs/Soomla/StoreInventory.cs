// Stand-in for the Soomla store's StoreInventory (billing): there is no billing here, so a purchase
// request is only logged and always answered unpaid; it gives nothing and raises no purchase event.
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            Debug.Log("StoreInventory.BuyItem(" + itemId + "): no billing, not paid");
        }
    }
}
