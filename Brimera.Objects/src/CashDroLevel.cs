/*
 * Level records parsed from a JSON array, one per currency value and type, each with its
 * configured level limits and counters. Null or empty text yields an empty array, and any other
 * input is passed to ObjectHelper.DeserializeObject.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System;

namespace Brimera.Objects
{
    public class CashDroLevel
    {
        public static CashDroLevel[] Deserialize(String dataInJson)
        {
            if (String.IsNullOrEmpty(dataInJson))
            {
                return new CashDroLevel[0];
            }
            else
            {
                return ObjectHelper.DeserializeObject<CashDroLevel[]>(dataInJson, true);
            }
        }

        public string CurrencyId { get; set; }
        public int Value { get; set; }
        public string Type { get; set; }
        public string Destination { get; set; }
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public int MaxLevelTemp { get; set; }
        public int DepositLevel { get; set; }
        public int DepositLevelTemp { get; set; }
        public int MaxPiecesExchange { get; set; }
        public int MaxPiecesChange { get; set; }
        public int MaxPiecesCancel { get; set; }
        public string IsChargeable { get; set; }
        public string State { get; set; }
        public string Image { get; set; }
        public int LevelRecycler { get; set; }
        public int LevelCasete { get; set; }
    }
}
