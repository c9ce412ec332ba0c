/*
 * Adds parameters to a RestRequest, skipping absent values and turning typed values into strings.
 * The object overload dispatches on the exact runtime type to the string, date or Gender
 * overloads, and sends anything else through ToJson. The KeyValuePair overload uses the key's
 * ToString as the name, so an enum key gives its member name, e.g. UserIdParam.user_phone becomes
 * "user_phone".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clients.PelnoLorClients.Enums;
using Newtonsoft.Json;
using PluginKernel.Extensions;
using RestSharp;

namespace Clients.PelnoLorClients.Extensions
{
    public static class RestRequestExtensions
    {
        /// <summary>
        /// Date only: the time of day and any offset are dropped.
        /// </summary>
        private const string DateStringFormat = @"yyyy-MM-dd";

        /// <summary>
        ///     Добавляет параметр, если он не равен null.
        ///     <para>
        ///         Параметры типа <see cref="DateTime" /> и
        ///         <see cref="DateTimeOffset" /> приводятся к формату строки "YYYY-MM-DD" (ISO 8601:2004).
        ///     </para>
        ///     <para>
        ///         Другие параметры сериализуются в JSON с форматированием
        ///         <see
        ///             cref="Newtonsoft.Json.Formatting.None" />
        ///         .
        ///     </para>
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="name">Имя параметра.</param>
        /// <param name="value">Значение параметра.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="request" />
        ///     <para>is <see langword="null" />.</para>
        /// </exception>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, string value)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // null is skipped, but an empty string is still added.
            return value != null ? request.AddParameter(name, value) : request;
        }

        public static RestRequest AddParameterIfNotNull<TKey>(this RestRequest request, KeyValuePair<TKey, object> valuePair)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            return AddParameterIfNotNull(request, valuePair.Key.ToString(), valuePair.Value);
        }

        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, object value)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            if (value == null)
                return request;

            // Exact type comparisons; a boxed Gender? with a value arrives as Gender, so it
            // reaches the Gender overload.
            if (value.GetType() == typeof(string))
                return AddParameterIfNotNull(request, name, (string)value);

            if (value.GetType() == typeof(DateTime))
                return AddParameterIfNotNull(request, name, (DateTime)value);

            if (value.GetType() == typeof(DateTimeOffset))
                return AddParameterIfNotNull(request, name, (DateTimeOffset)value);

            if (value.GetType() == typeof(Gender))
                return AddParameterIfNotNull(request, name, (Gender)value);

            // Any other type, numbers and collections included, is sent as the text produced by
            // ToJson.
            return AddParameterIfNotNull(request, name, value.ToJson(Formatting.None));
        }

        /// <summary>
        /// Despite the name, a DateTime can never be null, so it is always added.
        /// </summary>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, DateTime value)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            return request.AddParameter(name, value.ToString(DateStringFormat, CultureInfo.InvariantCulture));
        }

        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, DateTimeOffset value)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Formats the offset's own local date, not a date converted to UTC.
            return request.AddParameter(name, value.ToString(DateStringFormat, CultureInfo.InvariantCulture));
        }

        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, Gender? value)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // None and null add nothing; otherwise the enum's number is sent, so Male gives "1"
            // and Female "2".
            if (value.HasValue && value != Gender.None)
                return request.AddParameter(name, ((int)value.Value).ToString());

            return request;
        }
    }
}
