/*
 * Maps a JSON group with integer status, type and id and a string name.
 */
using Newtonsoft.Json;
using System;

namespace Clients.PelnoLorClients.Models
{
    public class Group
    {
        /// <summary>
        /// Status and type are non-nullable ints, so a JSON object without them deserializes them
        /// to 0.
        /// </summary>
        [JsonProperty("status")]
        public int Status
        {
            get;
            set;
        }

        [JsonProperty("type")]
        public int Type
        {
            get;
            set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty("id")]
        public int Id
        {
            get;
            set;
        }
    }
}
