/*
 * JSON converter for writing dates only. A DateTimeOffset is cut to its calendar date at offset
 * zero, and a DateTime is relabelled as UTC without shifting its clock time. Reading throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Galvifen.Freedom7.Mobile.Services.Helpers
{
    public class WriteDateTimeOffsetConverter : DateTimeConverterBase
    {
        JsonSerializerSettings _settings;

        public WriteDateTimeOffsetConverter(JsonSerializerSettings settings)
        {
            _settings = settings;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Copies null handling and the contract resolver from the given settings onto the
            // serializer object passed in.
            serializer.NullValueHandling = _settings.NullValueHandling;
            serializer.ContractResolver = _settings.ContractResolver;

            DateTimeOffset dateTimeOffset;
            if (value is DateTimeOffset)
            {
                // E.g. 18:30 at +02:00 becomes 00:00 of that same date at +00:00; both the time
                // and the original offset are dropped.
                dateTimeOffset = new DateTimeOffset(((DateTimeOffset)value).Date, TimeSpan.Zero);
            }
            else if (value is DateTime)
            {
                var dateTime = (DateTime)value;
                // SpecifyKind keeps the clock reading, and the Utc kind makes the implicit
                // conversion use offset zero.
                dateTimeOffset = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            }
            else
            {
                throw new JsonSerializationException("Expected date object value.");
            }

            writer.WriteValue(dateTimeOffset);
        }
    }
}
