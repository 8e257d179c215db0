/*
 * Reply model adding an HTTP status code, settable only within this assembly, to the base errors
 * and success flag.
 */
using System.Net;

namespace Clients.EvbeNor.Models
{
    public class SetOrderResponse : ResponseBase
    {
        /// <summary>
        /// Response status code
        /// </summary>
        public HttpStatusCode StatusCode { get; internal set; }
    }
}
