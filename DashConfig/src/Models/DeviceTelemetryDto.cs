/*
 * Describes the JSON shape of a device telemetry report and its list of module entries, mapping
 * snake_case keys to properties through JsonProperty attributes. A converter between Unix-second
 * timestamps and DateTime is defined alongside. No property here names that converter, so RtcValue
 * and ReportedAt use the serializer's default date handling unless the converter is passed to the
 * serializer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace DashConfig.Models
{
    public class DeviceTelemetryDto
    {
        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("device_version")]
        public string DeviceVersion { get; set; }

        [JsonProperty("bios_version")]
        public string BiosVersion { get; set; }

        [JsonProperty("firmware_version")]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Nullable, so a null or absent rtc_value leaves it null.
        /// </summary>
        [JsonProperty("rtc_value")]
        public DateTime? RtcValue { get; set; }

        [JsonProperty("board_name")]
        public string BoardName { get; set; }

        [JsonProperty("configuration_name")]
        public string ConfigurationName { get; set; }

        [JsonProperty("application_name")]
        public string ApplicationName { get; set; }

        [JsonProperty("application_version")]
        public string ApplicationVersion { get; set; }

        [JsonProperty("protocol_version")]
        public string ProtocolVersion { get; set; }

        [JsonProperty("modules")]
        public List<DeviceModuleDto> Modules { get; set; }

        /// <summary>
        /// Not nullable, so an absent reported_at leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("reported_at")]
        public DateTime ReportedAt { get; set; }
    }

    public class DeviceModuleDto
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        /// <summary>
        /// These three time fields stay as raw strings; nothing here parses them.
        /// </summary>
        [JsonProperty("available_time")]
        public string AvailableTime { get; set; }

        [JsonProperty("start_date")]
        public string StartDate { get; set; }

        [JsonProperty("end_date")]
        public string EndDate { get; set; }
    }

    public class UnixTimestampToDateTimeConverter : JsonConverter<DateTime>
    {
        public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Verifica se o token é um inteiro (Unix timestamp)
            if (reader.TokenType == JsonToken.Integer)
            {
                // Seconds count from the Unix epoch, e.g. 0 gives the epoch itself and 86400 one
                // day after it, with Kind set to Utc.
                return DateTimeOffset.FromUnixTimeSeconds((long)reader.Value).UtcDateTime; // Converte para UTC
            }
            // Caso o timestamp tenha sido serializado como string
            else if (reader.TokenType == JsonToken.String && long.TryParse((string)reader.Value, out long timestamp))
            {
                // A numeric string such as "86400" gives the same result as the integer;
                // non-numeric strings fall through.
                return DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime; // Converte para UTC
            }
            // Floats, nulls and other tokens end here, which yields default(DateTime) when there
            // is no prior value.
            return existingValue; // Retorna o valor atual se não conseguir converter
        }

        public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
        {
            // Converte DateTime para Unix timestamp (em segundos)
            long unixTimestamp = new DateTimeOffset(value).ToUnixTimeSeconds();
            // The DateTimeOffset constructor treats Local and Unspecified values as local time, so
            // only Utc values, like those ReadJson returns, round-trip to the same seconds.
            writer.WriteValue(unixTimestamp);
        }
    }
}
