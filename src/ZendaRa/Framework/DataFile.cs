/*
 * Loads JSON text assets from Resources and deserializes them with System.Text.Json options that
 * follow Unity's serializer. Fields are included, enums are read by name, and private fields
 * marked SerializeField are added as properties. Load reads a whole file as T, while LoadNode
 * parses a file to a JsonNode tree whose parts Read converts with the same options.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Reads the JSON files under Resources as Unity serializes: public fields and private
    /// [SerializeField] fields, enums by name.
    /// </summary>
    public static class DataFile
    {
        /// <summary>
        /// A single static options object, so type metadata and the modifier run once per type and
        /// are then reused.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSerializeFields } }
        };

        public static T Load<T>(string path)
        {
            return JsonSerializer.Deserialize<T>(Text(path), options);
        }

        public static JsonNode LoadNode(string path)
        {
            return JsonNode.Parse(Text(path));
        }

        public static T Read<T>(JsonNode node)
        {
            return node.Deserialize<T>(options);
        }

        private static string Text(string path)
        {
            return Resources.Load<TextAsset>(path).text;
        }

        private static void AddSerializeFields(JsonTypeInfo typeInfo)
        {
            // Only object contracts get extra properties; collections and primitives are left
            // alone.
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            // GetFields with NonPublic does not return private fields declared in base classes, so
            // each type in the chain is scanned with DeclaredOnly and contributes its own marked
            // fields.
            for (Type type = typeInfo.Type; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(SerializeField)))
                    {
                        // The JSON name is the field name exactly as declared.
                        JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                        property.Get = field.GetValue;
                        property.Set = field.SetValue;
                        typeInfo.Properties.Add(property);
                    }
                }
            }
        }
    }
}
