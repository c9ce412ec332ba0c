using System;
using Newtonsoft.Json;

namespace PluginKernel.Extensions
{
    /// <summary>
    /// Класс методов расширения для типа <see cref="System.Object" />.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Преобразует экземпляр в формат json.
        /// </summary>
        /// <param name="source">Экземпляр объекта.</param>
        /// <param name="formatting">Настройка формата json.</param>
        /// <returns>Строковое представление объекта в формате json.</returns>
        public static string ToJson(this object source, Formatting formatting = Formatting.Indented)
        {
            // Reference loops are dropped instead of throwing. These settings match
            // JsonDeserialize so that cached orders read back in the same shape.
            var settings = new JsonSerializerSettings
            {
                Formatting = formatting,
                NullValueHandling = NullValueHandling.Include,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                PreserveReferencesHandling = PreserveReferencesHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            // A null source gives an empty string rather than the JSON literal "null".
            return source == null ? string.Empty : JsonConvert.SerializeObject(source, settings);
        }
    }
}
