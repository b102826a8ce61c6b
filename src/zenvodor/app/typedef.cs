/*
 * Provides BIT, which returns 1 shifted left x places, so BIT(3) is 8.
 */
using Net;

namespace zenvodor.app
{
    public class typedef
    {
        public typedef()
        {
        }

        public static int BIT(int x)
        {
            return 1 << x;
        }
    }
}
