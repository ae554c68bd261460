// Stand-in for the Soomla store's StoreEvents: the purchase event (the bought item's id). The store
// stand-in never raises it; a test that needs a paid purchase invokes it itself.
namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static System.Action<string> OnItemPurchased;
    }
}
