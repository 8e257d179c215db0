/*
 * JSON model of a login and password pair, read directly or from decrypted text.
 */
using Newtonsoft.Json;

namespace Clients.EvbeNor.Models
{
    public class Credentials
    {
        [JsonProperty("login")]
        public string Login { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
