using Newtonsoft.Json;
using System.Collections.Generic;

namespace Clients.PelnoLorClients.Models
{
    /// <summary>
    /// Ответ на запрос маркетинговых акций
    /// </summary>
    public class MarketingActionsResponce: BasePelnoLorResponce
    {
        /// <summary>
        /// Список маркетинговых акций
        /// </summary>
        [JsonProperty("marketing_actions")]
        public List<MarketingAction> MarketingActions { get; set; }
    }
}
