// Stand-in for the Brimera API server, which is not in this code: the store it answers from. Every entity type
// the clients save is kept as the JSON they sent (so their own $type annotations come back unchanged), in memory
// and in one JSON file per type in the data folder, so a restart keeps it.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed class DataStore
{
    private readonly string _Folder;
    private readonly object _Lock = new();
    private readonly Dictionary<string, Dictionary<string, JObject>> _Collections = new(StringComparer.Ordinal);

    /// <summary>Dates stay the text the client sent; they are only parsed where a handler compares them.</summary>
    private static readonly JsonSerializerSettings S_Read = new() { DateParseHandling = DateParseHandling.None };

    public DataStore(string folder, string seedFile)
    {
        _Folder = folder;
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(folder, "*.json"))
        {
            Load(Path.GetFileNameWithoutExtension(file), JArray.Parse(File.ReadAllText(file)));
        }
        // The seed only fills the types the data folder does not hold yet.
        if (File.Exists(seedFile))
        {
            foreach (JProperty collection in JObject.Parse(File.ReadAllText(seedFile)).Properties())
            {
                if (!_Collections.ContainsKey(collection.Name))
                {
                    Load(collection.Name, (JArray)collection.Value);
                    Save(collection.Name);
                }
            }
        }
    }

    /// <summary>The data folder: this server's database.</summary>
    public string Folder => _Folder;

    public static JToken Parse(string json) => string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<JToken>(json, S_Read);

    private void Load(string collection, JArray items)
    {
        var byId = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        string key = Entities.KeyOf(collection);
        foreach (JObject item in items.OfType<JObject>())
        {
            byId[(string)item[key] ?? Guid.NewGuid().ToString()] = item;
        }
        _Collections[collection] = byId;
    }

    public List<JObject> All(string collection)
    {
        lock (_Lock)
        {
            return _Collections.TryGetValue(collection, out var items) ? items.Values.Select(it => (JObject)it.DeepClone()).ToList() : new List<JObject>();
        }
    }

    public JObject Get(string collection, string id)
    {
        lock (_Lock)
        {
            return id != null && _Collections.TryGetValue(collection, out var items) && items.TryGetValue(id, out var item) ? (JObject)item.DeepClone() : null;
        }
    }

    /// <summary>
    /// Keeps the item under its key (a new Guid when it comes without one) and stamps xModifiedDate, which the
    /// "modified since" answers read.
    /// </summary>
    public JObject Put(string collection, JObject item)
    {
        string key = Entities.KeyOf(collection);
        string id = (string)item[key];
        if (string.IsNullOrEmpty(id) || id == Guid.Empty.ToString())
        {
            id = Guid.NewGuid().ToString();
            item[key] = id;
        }
        item["xModifiedDate"] = DateTime.Now.ToString("o");
        lock (_Lock)
        {
            if (!_Collections.TryGetValue(collection, out var items))
            {
                _Collections[collection] = items = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
            }
            items[id] = (JObject)item.DeepClone();
            Save(collection);
        }
        return item;
    }

    public bool Delete(string collection, string id)
    {
        lock (_Lock)
        {
            if (id == null || !_Collections.TryGetValue(collection, out var items) || !items.Remove(id))
            {
                return false;
            }
            Save(collection);
            return true;
        }
    }

    private void Save(string collection)
    {
        var array = new JArray(_Collections[collection].Values);
        string file = Path.Combine(_Folder, collection + ".json");
        File.WriteAllText(file + ".tmp", array.ToString(Formatting.Indented));
        File.Move(file + ".tmp", file, true);
    }
}

/// <summary>The key property of each stored type: "{Type}Id" unless named here.</summary>
public static class Entities
{
    private static readonly Dictionary<string, string> S_Keys = new(StringComparer.Ordinal)
    {
        ["Role"] = "RoleId",
        ["CashFund"] = "CashDrawerCode",
        ["Setting"] = "Name",
        ["PairingToken"] = "Token",
        ["LicenceRequest"] = "LicenceRequestId",
        ["Label"] = "Code",
    };

    public static string KeyOf(string collection) => S_Keys.TryGetValue(collection, out var key) ? key : collection + "Id";
}
