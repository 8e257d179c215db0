/*
 * Base JSON model for replies, holding the "errors" list and the "success" flag; a missing
 * "errors" key leaves Errors null.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Clients.EvbeNor.Models
{
    public class ResponseBase
    {
        [JsonProperty("errors")]
        public ReadOnlyCollection<string> Errors { get; set; }

        [JsonProperty("success")]
        public bool IsSuccess { get; set; }
    }

}
