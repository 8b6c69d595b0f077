/*
 * Exposes one shared instance of an empty class through the static Instance field.
 */
namespace BuildLandBusiness
{
    public class SumTatalData
    {
        public SumTatalData()
        {
        }

        /// <summary>
        /// 单列
        /// </summary>
        public static SumTatalData Instance = new SumTatalData();
    }
}
