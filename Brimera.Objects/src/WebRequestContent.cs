/*
 * Describes a web request: its URL, body, user name, password, token and an integer authentication
 * type. It serializes itself through ObjectHelper with the flag set to true, and Deserialize
 * returns null for a null or empty string.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimera.Objects;

[DataContract]
public class WebRequestContent
{
	public static WebRequestContent Deserialize(string item)
	{
		if (string.IsNullOrEmpty(item))
			return null;
		return ObjectHelper.DeserializeObject<WebRequestContent>(item, true);
	}

	public static string Serialize(WebRequestContent item)
	{
		return ObjectHelper.SerializeObject(item, true);
	}

	public override string ToString()
	{
		return WebRequestContent.Serialize(this);
	}


	[DataMember]
	public string Url { get; set; }

	[DataMember]
	public string BodyContent { get; set; }


	[DataMember]
	public string UserName { get; set; }

	[DataMember]
	public string Password { get; set; }

	[DataMember]
	public string Token { get; set; }

	[DataMember]
	public int Authenticationtype { get; set; }
}
