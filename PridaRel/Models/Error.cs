using Newtonsoft.Json;

namespace PridaRel.Models
{
    /// <summary>
    /// Error item from the delivery service; only Message is read in this library.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Название ошибки
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Код ошибки
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Дополнительная информация по ошибке
        /// </summary>
        [JsonProperty("options")]
        public object Options { get; set; }

        /// <summary>
        /// Поле в котором произошла ошибка
        /// </summary>
        [JsonProperty("attribute")]
        public string Attribute { get; set; }
    }
}
