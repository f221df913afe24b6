using System;
using System.Collections.Generic;
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// One recycler operation with its amounts, outcome, denominations and logs.
    /// </summary>
    public class Operation
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Operation id
        [JsonProperty(PropertyName = "operation_id")]
        public int OperationId { get; set; }

        // check, conta, retira, dispensa, ..
        [JsonProperty(PropertyName = "type")]
        public OperationType Type { get; set; }

        // Current or last known operation state
        [JsonProperty(PropertyName = "state")]
        public OperationState State { get; set; }

        // Amount to: accept, dispense, ...
        [JsonProperty(PropertyName = "amount")]
        public int Amount { get; set; }

        // Total importe/cantidad aceptado
        [JsonProperty(PropertyName = "total_in")]
        public int TotalIn { get; set; }

        // Total importe/cantidad dispensado. Solo cuando se dispensa
        [JsonProperty(PropertyName = "total_out")]
        public int TotalOut { get; set; }

        // Fondo de destino
        [JsonProperty(PropertyName = "destination")]
        public OperationDestination Destination { get; set; }

        // Razon por la que se finalizó la operación con fallo
        [JsonProperty(PropertyName = "fail_reason")]
        public OperationFailReason FailReason { get; set; }

        // Tipo de error en caso de que la operacion haya finalizado erroneamente
        [JsonProperty(PropertyName = "fail_error")]
        public Result FailError { get; set; }

        // (UTC) Date when operation start first state
        [JsonProperty(PropertyName = "date")]
        public DateTime? Date { get; set; }

        // Operator username
        [JsonProperty(PropertyName = "operator_id")]
        public string OperatorId { get; set; }

        // Terminal id
        [JsonProperty(PropertyName = "terminal_id")]
        public string TerminalId { get; set; }

        // Observations
        [JsonProperty(PropertyName = "observations")]
        public string Observations { get; set; }

        // Denomination requests
        [JsonProperty(PropertyName = "denominations")]
        public List<DenominationReq> Denominations { get; set; }

        // Logs
        [JsonProperty(PropertyName = "logs")]
        public List<Logs> Logs { get; set; }

        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public Operation()
        {
        }

        // Constructor
        public Operation(Operation operation)
        {
            if (operation != null)
            {
                Amount = operation.Amount;
                Date = operation.Date;
                Destination = operation.Destination;
                FailError = operation.FailError;
                FailReason = operation.FailReason;
                Observations = operation.Observations;
                OperationId = operation.OperationId;
                OperatorId = operation.OperatorId;
                State = operation.State;
                TerminalId = operation.TerminalId;
                TotalIn = operation.TotalIn;
                TotalOut = operation.TotalOut;
                Type = operation.Type;

                // New lists are built so adding or removing items does not touch the source, but
                // the DenominationReq and Logs objects are shared with it. Empty source lists stay
                // null in the copy.
                if (operation.Denominations != null && operation.Denominations.Count > 0)
                {
                    Denominations = new List<DenominationReq>();
                    Denominations.AddRange(operation.Denominations);
                }

                if (operation.Logs != null && operation.Logs.Count > 0)
                {
                    Logs = new List<Logs>();
                    Logs.AddRange(operation.Logs);
                }
            }
        }
    }
}
