using Newtonsoft.Json;

namespace PluginKernel.Extensions
{
    /// <summary>
    /// Класс методов расширения для типа <see cref="System.String"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Десериализует объект из json.
        /// </summary>
        /// <typeparam name="T">Тип объекта.</typeparam>
        /// <param name="source">Строковое представление объекта в формате json.</param>
        /// <returns>Экземпляр объекта.</returns>
        public static T JsonDeserialize<T>(this string source)
        {
            // These settings mirror ToJson so that a saved order can be read back.
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Include,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                PreserveReferencesHandling = PreserveReferencesHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            // With Replace, collections from the JSON replace the defaults rather than being added
            // to them.
            return JsonConvert.DeserializeObject<T>(source, settings);
        }
    }
}
