/*
 * Kinds of margin data, real-time or query, compared by their integer values.
 */
namespace RealtimeFund.ViewModels
{
    public enum MarginDataType
    {
        /// <summary>
        /// 即時
        /// </summary>
        RealTime = 0,
        /// <summary>
        /// 查詢
        /// </summary>
        Query = 1,
    }
}
