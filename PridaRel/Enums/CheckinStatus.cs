/*
 * Check-in states. StringEnumConverter uses the EnumMember values, so InProgress is written and
 * read as "in_progress".
 */
using System.Runtime.Serialization;

namespace PridaRel.Enums
{
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum CheckinStatus
    {
        [EnumMember(Value = "no_sync")]
        NoSync,
        [EnumMember(Value = "in_progress")]
        InProgress,
        [EnumMember(Value = "success")]
        Success,
        [EnumMember(Value = "error")]
        Error
    }
}
