/*
 * JSON model of a payment range read from "maxSum" and "minSum"; nothing checks that MinSum does
 * not exceed MaxSum.
 */
using Newtonsoft.Json;

namespace Clients.EvbeNor.Models
{
    public class PaymentLimit
    {
        [JsonProperty("maxSum")]
        public decimal MaxSum { get; set; }

        [JsonProperty("minSum")]
        public decimal MinSum { get; set; }
    }
}
