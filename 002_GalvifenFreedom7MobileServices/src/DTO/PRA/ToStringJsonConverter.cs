using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    /// <summary>
    /// Writes a value as its text. Reading gives that text back for object properties, to be
    /// typed later by Parse; typed properties (bool, dates) are read from the text.
    /// </summary>
    public class ToStringJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => true;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
                return null;
            if (objectType != typeof(object))
                return token.ToObject(objectType);
            return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
