/*
 * Read-model serializer that writes and reads objects as BSON with Json.NET and treats dates as
 * UTC on both sides. Each call creates its own stream, writer or reader and JsonSerializer, so
 * nothing is shared between calls.
 */
using System;
using System.Reflection;
using Qualeria.MobileBackend.DAL;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Qualeria.MobileBackend.Serialization
{
    public class BsonSerializer : IReadModelSerializer
    {
        public byte[] Serialize(object @object)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BsonWriter(ms))
            {
                writer.DateTimeKindHandling = DateTimeKind.Utc;
                var ser = new JsonSerializer();
                ser.Serialize(writer, @object);
                return ms.ToArray();
            }
        }

        public T Deserialize<T>(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            using (var reader = new BsonReader(ms))
            {
                var typeInfo = typeof(T).GetTypeInfo();
                // A BSON root is a document, so arrays, List<T> and Collection<T> need
                // ReadRootValueAsArray; other types, such as a Dictionary or an IEnumerable<T>,
                // are read as a root object.
                if (typeInfo.IsArray || typeInfo.IsGenericType && (typeInfo.GetGenericTypeDefinition() == typeof(List<>) || typeInfo.GetGenericTypeDefinition() == typeof(Collection<>)))
                {
                    reader.ReadRootValueAsArray = true;
                }
                reader.DateTimeKindHandling = DateTimeKind.Utc;
                var ser = new JsonSerializer();
                return ser.Deserialize<T>(reader);
            }
        }
    }
}
