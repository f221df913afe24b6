using System;
using System.Globalization;
using Brimera.Common;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	/// <summary>
	/// Convertisseur Newtonsoft pour les chaînes secrètes (mots de passe, secrets
	/// d'authentification) : à l'écriture, la chaîne est chiffrée si
	/// <see cref="EncryptOnWrite"/> l'autorise ou dans une portée <see cref="Encrypting()"/> ;
	/// à la lecture, elle est déchiffrée.
	/// </summary>
	public sealed class SecretStringConverter : JsonConverter
	{
		/// <summary>
		/// Active le chiffrement des chaînes à l'écriture.
		/// </summary>
		public static bool EncryptOnWrite { get; set; }

		/// <summary>
		/// Nombre de portées <see cref="Encrypting"/> ouvertes sur le fil courant.
		/// </summary>
		[ThreadStatic] private static int S_ForcedDepth;

		/// <summary>
		/// Each scope lowers the per-thread depth once; the flag makes a second Dispose harmless so
		/// the count cannot go below its opening value.
		/// </summary>
		private sealed class Scope : IDisposable
		{
			private bool _Disposed;

			public void Dispose()
			{
				if (_Disposed) return;
				_Disposed = true;
				S_ForcedDepth--;
			}
		}

		/// <summary>
		/// Force le chiffrement à l'écriture, indépendamment de
		/// <see cref="EncryptOnWrite"/>, jusqu'à la libération de la portée rendue.
		/// </summary>
		public static IDisposable Encrypting()
		{
			// The counter is ThreadStatic, so the scope must be disposed on the thread that opened
			// it, or another thread's count is changed.
			S_ForcedDepth++;
			return new Scope();
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(string);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (!(value is string text))
			{
				writer.WriteNull();
				return;
			}
			// Le masque et, hors chiffrement demandé, le texte passent tels quels.
			if (text == "********" || (!EncryptOnWrite && S_ForcedDepth <= 0))
			{
				writer.WriteValue(text);
				return;
			}
			// Strings are encrypted when the global switch is on or at least one scope is open on
			// this thread.
			writer.WriteValue(BrimeraSecret.Protect(text));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Une chaîne qui ne peut pas être déchiffrée est lue comme null.
			if (reader.TokenType == JsonToken.Null) return null;
			// Non-string tokens such as numbers are turned into invariant-culture text before
			// decryption is tried.
			return BrimeraSecret.TryUnprotect(
				reader.Value as string ?? Convert.ToString(reader.Value, CultureInfo.InvariantCulture),
				out string unprotected)
				? unprotected
				: null;
		}
	}
}
