/*
 * Declares a shop object record; its fields are all private, with no accessors or serializer, and
 * requirement has three slots.
 */
using Net;

namespace zenvodor.app.shop
{
    public class ShopOjbectDB
    {
        public ShopOjbectDB()
        {
        }

        private uint object_idx;
        private ShopType shop_type;
        private uint item_id;
        private ItemCreateRule item_create_info;
        private uint requirement_count;
        private BuyRequirement[] requirement = new BuyRequirement[3];
    };
}
