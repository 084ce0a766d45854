/*
 * Declares the store catalogue: GetGoods returns only the lifetime unlock-all good, while
 * currencies, packs and categories are empty. Each good is bought once through the market at 1.99.
 * The other static goods use the android.test product ids and are not returned by GetGoods.
 */
namespace Soomla.Store
{
    public class StoreAssets : IStoreAssets {
        public int GetVersion() {
            return 1;
        }

        public VirtualGood[] GetGoods() {
            return new VirtualGood[] {GOOD_UNLOCK_ALL};
        }

        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[] {};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() {
            return new VirtualCurrencyPack[] {};
        }

        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[] {};
        }
        

        /** GOOD **/

        public static string PRODUCT_ID = "unlock_all";

        /// <summary>
        /// PRODUCT_ID serves as both item id and market product id, so changing it changes both.
        /// </summary>
        public static VirtualGood GOOD_UNLOCK_ALL = new LifetimeVG("Buy game", "Unlock all game", PRODUCT_ID,new PurchaseWithMarket(PRODUCT_ID, 1.99));

        public const string PRODUCT_ID_TEST_PURCHASED = "android.test.purchased";
        public static VirtualGood GOOD_PURCHASED = new LifetimeVG("Purchase", "Test purchased", "test_purchased",new PurchaseWithMarket(PRODUCT_ID_TEST_PURCHASED, 1.99));
        public const string PRODUCT_ID_TEST_CANCELED = "android.test.canceled";
        public static VirtualGood GOOD_CANCELED = new LifetimeVG("Purchase", "Test canceled", "test_canceled",new PurchaseWithMarket(PRODUCT_ID_TEST_CANCELED, 1.99));
        public const string PRODUCT_ID_TEST_REFUNDED = "android.test.refunded";
        public static VirtualGood GOOD_REFUNDED = new LifetimeVG("Purchase", "Test refunded", "test_refunded",new PurchaseWithMarket(PRODUCT_ID_TEST_REFUNDED, 1.99));


        /// <summary>
        /// Shares the unlock-all names but has its own item id and buys through the test-purchased
        /// market id.
        /// </summary>
        public static VirtualGood GOOD_UNLOCK_ALL_TEST = new LifetimeVG("Buy game", "Unlock all game", "unlock_all_levels_TEST", new PurchaseWithMarket(PRODUCT_ID_TEST_PURCHASED, 1.99));
    }
}
