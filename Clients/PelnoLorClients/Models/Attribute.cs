/*
 * Maps a JSON object holding a read-only list of string values under "vals" and a type label under
 * "type".
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace Clients.PelnoLorClients.Models
{
    public class Attribute
    {
        [JsonProperty("vals")]
        public ReadOnlyCollection<string> Vals
        {
            get;
            set;
        }

        [JsonProperty("type")]
        public string Type
        {
            get;
            set;
        }
    }
}
