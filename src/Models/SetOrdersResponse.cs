/*
 * Reply model adding the "total_orders" count to the base errors and success flag; it stays 0 when
 * the key is absent.
 */
using Newtonsoft.Json;

namespace Clients.EvbeNor.Models
{
    public class SetOrdersResponse : ResponseBase
    {
        /// <summary>
        /// Total orders count.
        /// </summary>
        [JsonProperty("total_orders")]
        public int TotalOrders { get; set; }
    }
}
