/*
 * Newtonsoft.Json converter for DateTime and DateTime? values. It reads JSON text into dates and
 * writes dates back as text, using one fixed format and the invariant culture, so the machine's
 * culture settings never change the text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Taltevan.GoData.ModelBinders.Converters
{
    /// <summary>
    /// Reads and writes DateTime and DateTime? values as text in the format given to the
    /// constructor, such as "yyyy-MM-dd-HH-mm-ss"; null stays null.
    /// </summary>
    public class SuCustomDateTimeConverter : JsonConverter
    {
        private readonly string _format;

        public SuCustomDateTimeConverter(string format)
        {
            _format = format;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A non-nullable DateTime cannot hold null, so a null token is rejected here
                // instead of silently becoming default(DateTime).
                if (objectType == typeof(DateTime))
                {
                    throw new JsonSerializationException($"Cannot convert null to {objectType}.");
                }
                return null;
            }
            // Tokens that are not strings, such as numbers, are turned into text as well, so they
            // reach the exact match below.
            string text = reader.Value?.ToString();
            // TryParseExact with DateTimeStyles.None needs the whole text to match the format. An
            // extra space or a different separator fails and throws below.
            if (!DateTime.TryParseExact(text, _format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            {
                throw new JsonSerializationException($"'{text}' is not a date in the format {_format}.");
            }
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            // A non-null DateTime? arrives boxed as a plain DateTime, so this one cast serves both
            // property types.
            writer.WriteValue(((DateTime)value).ToString(_format, CultureInfo.InvariantCulture));
        }
    }
}
