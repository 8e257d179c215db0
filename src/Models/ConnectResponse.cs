/*
 * JSON model of a connect reply carrying wallet and POS settings plus login credentials, given
 * either in plain form or encrypted with a key sent alongside.
 */
using Clients.EvbeNor.Helpers;
using Newtonsoft.Json;
using System;

namespace Clients.EvbeNor.Models
{
    public class ConnectResponse : ResponseBase
    {
        /// <summary>
        /// Expected as "password:iv"; Credentials uses the first two colon-separated segments as
        /// AES key and IV, so "k:v:x" gives key "k" and IV "v" and ignores the rest.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("credentials")]
        public string CredentialsString { get; set; }

        [JsonProperty("pos_credentials")]
        public Credentials PosCredentials { get; set; }

        [JsonIgnore]
        public Credentials Credentials
        {
            // Recomputed on every read: a blank credentials string falls back to PosCredentials,
            // otherwise the string is decrypted and parsed as Credentials JSON. Any failure,
            // including a null Key or one without a colon, yields null rather than PosCredentials.
            get
            {
                try
                {
                    return string.IsNullOrWhiteSpace(CredentialsString)
                        ? PosCredentials
                        : JsonConvert.DeserializeObject<Credentials>(Cryptography.Decrypt(CredentialsString, Key.Split(':')[0], Key.Split(':')[1]));
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [JsonProperty("wallet_id")]
        public Guid? WalletId { get; set; }

        [JsonProperty("deposit_wallet_id")]
        public Guid? DepositWalletId { get; set; }

        [JsonProperty("pos_enabled")]
        public bool PosEnabled { get; set; }

        [JsonProperty("pos_address")]
        public string PosAddress { get; set; }

        [JsonProperty("pos_port")]
        public int PosPort { get; set; }

        [JsonProperty("restaurant_code")]
        public string RestaurantCode { get; set; }

        [JsonProperty("join_us_url")]
        public string JoinUsUrl { get; set; }
    }
}
