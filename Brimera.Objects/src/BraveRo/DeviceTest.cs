/*
 * Holds seventeen boolean switches, each bound to a snake_case JSON key. They cover the pay-in
 * indicator, three motors, coin and bill acceptance, the trash door, eight coin dispensers and two
 * bill dispensers. The class has no constructor or logic, so every switch starts false until it is
 * set. The coin switches are numbered one to eight, the same range as the hopper1 to hopper8 keys
 * of CoinSensors, while only two bill switches exist.
 */
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Unlike Device and Logs, it declares no PROPERTIES_COUNT constant, so no counter has to be
    /// kept in step when a switch is added; a new switch only needs its JSON key attribute to be
    /// serialized.
    /// </summary>
    public class DeviceTest
    {
        // Bill Indicator
        [JsonProperty(PropertyName = "payin_led")]
        public bool PayinLed { get; set; }

        // Payout Motor
        [JsonProperty(PropertyName = "payout_motor")]
        public bool PayoutMotor { get; set; }

        // Collect Motor
        [JsonProperty(PropertyName = "collect_motor")]
        public bool CollectMotor { get; set; }

        // Sorter Motor
        [JsonProperty(PropertyName = "sorter_motor")]
        public bool SorterMotor { get; set; }

        // Accept coins
        [JsonProperty(PropertyName = "accept_coins")]
        public bool AcceptCoins { get; set; }

        // Accept Bills
        [JsonProperty(PropertyName = "accept_bills")]
        public bool AcceptBills { get; set; }

        // Open Trashdoor
        [JsonProperty(PropertyName = "open_trashdoor")]
        public bool OpenTrashdoor { get; set; }

        // Dispense Coin 1
        [JsonProperty(PropertyName = "dispense_coin1")]
        public bool DispenseCoin1 { get; set; }

        // Dispense Coin 2
        [JsonProperty(PropertyName = "dispense_coin2")]
        public bool DispenseCoin2 { get; set; }

        // Dispense Coin 3
        [JsonProperty(PropertyName = "dispense_coin3")]
        public bool DispenseCoin3 { get; set; }

        // Dispense Coin 4
        [JsonProperty(PropertyName = "dispense_coin4")]
        public bool DispenseCoin4 { get; set; }

        // Dispense Coin 5
        [JsonProperty(PropertyName = "dispense_coin5")]
        public bool DispenseCoin5 { get; set; }

        // Dispense Coin 6
        [JsonProperty(PropertyName = "dispense_coin6")]
        public bool DispenseCoin6 { get; set; }

        // Dispense Coin 7
        [JsonProperty(PropertyName = "dispense_coin7")]
        public bool DispenseCoin7 { get; set; }

        // Dispense Coin 8
        [JsonProperty(PropertyName = "dispense_coin8")]
        public bool DispenseCoin8 { get; set; }

        // Dispense Bill 1
        [JsonProperty(PropertyName = "dispense_bill1")]
        public bool DispenseBill1 { get; set; }

        // Dispense Bill 2
        [JsonProperty(PropertyName = "dispense_bill2")]
        public bool DispenseBill2 { get; set; }
    }
}
