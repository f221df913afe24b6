/*
 * Centralizes Json.NET serialization with three shared settings sets, all using the fr-FR culture.
 * S_Settings writes indented JSON with "$type" names where the runtime type differs from the
 * declared one, and checks names read back through KnownTypesSerializationBinder.
 * S_StandardSettings writes compact JSON without type names, and S_CompactSettings drops null
 * members except those its resolver keeps. SerializeObject and DeserializeObject choose between
 * the first two with the same flags, so a string should be read back with the flags used to write
 * it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Globalization;
using System.Reflection;

namespace Brimera.Objects
{
	public static class ObjectHelper
	{
		private static JsonSerializerSettings S_Settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new KnownTypesSerializationBinder(),
			Formatting = Formatting.Indented,
			Culture = GetFrCultureInfo()
		};

		private static readonly JsonSerializerSettings S_StandardSettings = new JsonSerializerSettings
		{
			Formatting = Formatting.None,
			Culture = GetFrCultureInfo()
		};

		// Pour l'affichage dans brimera web : on sélectionne Newtonsoft.Json (pas natif)
		// sélectionner ci-dessous les parametres d'affichage 
		private static readonly JsonSerializerSettings S_CompactSettings = new JsonSerializerSettings
		{
			Formatting = Formatting.None,
			Culture = GetFrCultureInfo(),
			NullValueHandling = NullValueHandling.Ignore,
			ContractResolver = new KeepInitializedContractResolver()
		};

		public static string SerializeCompact(object o)
		{
			if (o != null)
			{
				return JsonConvert.SerializeObject(o, S_CompactSettings);
			}
			return null;
		}

		/// <summary>
		/// isFullObjectForced: false is another version's name for useStandardSettings (no type names);
		/// indented: false writes one line and excludeNull drops null members.
		/// </summary>
		public static string SerializeObject(object o, bool useStandardSettings = false, bool indented = true, bool excludeNull = false, bool isFullObjectForced = true)
		{
			if (o == null)
			{
				return null;
			}
			// Either flag selects the standard set: useStandardSettings true or isFullObjectForced
			// false means no type names, and only the defaults keep S_Settings.
			var settings = useStandardSettings || !isFullObjectForced ? S_StandardSettings : S_Settings;
			if (!indented || excludeNull)
			{
				// Copies the shared settings instead of editing them, because every caller uses
				// the static instances. Formatting can only be turned off here: with
				// useStandardSettings true, output stays unindented even when indented is true.
				settings = new JsonSerializerSettings(settings)
				{
					Formatting = indented ? settings.Formatting : Formatting.None,
					NullValueHandling = excludeNull ? NullValueHandling.Ignore : settings.NullValueHandling
				};
			}
			return JsonConvert.SerializeObject(o, settings);
		}

		public static T DeserializeObject<T>(string s, bool useStandardSettings = false, bool isFullObjectForced = true)
		{
			// Null or empty input returns default(T): null for reference types, zero or false for
			// value types.
			if (string.IsNullOrEmpty(s))
			{
				return default;
			}
			return JsonConvert.DeserializeObject<T>(s, useStandardSettings || !isFullObjectForced ? S_StandardSettings : S_Settings);
		}

		public static CultureInfo GetFrCultureInfo()
		{
			return CultureInfo.GetCultureInfo("fr-FR");
		}

		private sealed class KnownTypesSerializationBinder : DefaultSerializationBinder
		{
			/// <summary>
			/// Resolves the type as the default binder does, then throws a
			/// JsonSerializationException if it cannot be resolved or is not a known type, which
			/// stops deserialization.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = base.BindToType(assemblyName, typeName);
				if (type == null || !IsKnownType(type))
				{
					throw new JsonSerializationException($"Type '{typeName}' is not allowed.");
				}
				return type;
			}

			/// <summary>
			/// Arrays are judged by their element type, and closed generics by each type argument
			/// and then by their definition. Dictionary&lt;string, int&gt; passes: string matches,
			/// int is primitive, and the definition is in System.Collections.Generic.
			/// List&lt;object&gt; fails because object is not a value type, not a string and not in
			/// a collections namespace.
			/// </summary>
			private static bool IsKnownType(Type type)
			{
				if (type.IsArray)
				{
					return IsKnownType(type.GetElementType());
				}
				if (type.IsGenericType && !type.IsGenericTypeDefinition)
				{
					foreach (Type argument in type.GetGenericArguments())
					{
						if (!IsKnownType(argument))
						{
							return false;
						}
					}
					type = type.GetGenericTypeDefinition();
				}
				if (type.Assembly == typeof(ObjectHelper).Assembly || typeof(BaseObject).IsAssignableFrom(type))
				{
					return true;
				}
				return type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string) ||
					(type.Namespace != null && type.Namespace.StartsWith("System.Collections", StringComparison.Ordinal));
			}
		}

		private sealed class KeepInitializedContractResolver : DefaultContractResolver
		{
			/// <summary>
			/// Keeps the settings-level null handling except for members that are required or whose
			/// freshly constructed default value is non-null; those are forced to write nulls.
			/// </summary>
			protected override JsonProperty CreateProperty(
				MemberInfo member,
				MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);

				// Ne supprime jamais une propriété obligatoire
				if (property.Required != Required.Default)
				{
					property.NullValueHandling = NullValueHandling.Include;
					return property;
				}

				// Objet temporaire recopiant les valeurs par défaut
				if (IsInitialized(member))
				{
					property.NullValueHandling = NullValueHandling.Include;
				}

				return property;
			}

			/// <summary>
			/// Builds a default instance through the parameterless constructor, running any side
			/// effects it has, and reports whether this member's value on it is non-null. Anything
			/// it cannot check counts as initialized, including abstract types, missing
			/// constructors, exceptions, indexers and unreadable properties, so those nulls are
			/// kept rather than dropped.
			/// </summary>
			private static bool IsInitialized(MemberInfo member)
			{
				Type declaringType =
					member.ReflectedType ??
					member.DeclaringType;

				object defaultInstance;

				try
				{
					defaultInstance =
						declaringType != null &&
						!declaringType.IsAbstract &&
						declaringType.GetConstructor(Type.EmptyTypes) != null
							? Activator.CreateInstance(declaringType)
							: null;
				}
				catch (Exception)
				{
					defaultInstance = null;
				}

				if (defaultInstance == null)
				{
					return true;
				}

				PropertyInfo propertyInfo = member as PropertyInfo;
				FieldInfo fieldInfo = member as FieldInfo;

				if (propertyInfo == null && fieldInfo == null)
				{
					return true;
				}

				if (propertyInfo != null &&
					(!propertyInfo.CanRead || propertyInfo.GetIndexParameters().Length != 0))
				{
					return true;
				}

				try
				{
					object value =
						propertyInfo != null
							? propertyInfo.GetValue(defaultInstance, null)
							: fieldInfo.GetValue(defaultInstance);

					return value != null;
				}
				catch (Exception)
				{
					return true;
				}
			}
		}
	}
}
