using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Denomination and unit counts sent inside an operation request.
    /// </summary>
    public class DenominationReq
    {
        // Constants -----------------------------------------------------------
        // =====================================================================

        public const int PROPERTIES_COUNT = 4;

        // Members -----------------------------------------------------------
        // =====================================================================

        // denominación de las unidades
        [JsonProperty(PropertyName = "denomination")]
        public int Denomination { get; set; }

        // depende de la operación: número de unidades a aceptar, número de unidades a dispensar, número de unidades contadas, ...
        [JsonProperty(PropertyName = "number_of_units")]
        public int NumberOfUnits { get; set; }

        // número de unidades en el destino a contar. Sirve para saber cuántas unidades se han de mover para alcanzar el objetivo, según el número de unidades que ya hay.
        [JsonProperty(PropertyName = "target_units")]
        public int TargetUnits { get; set; }

        /////////////////////////////////////////////////////////////////////////
        // NOTE: Add new properties with the same nomenclature as defined in the ICD
        /////////////////////////////////////////////////////////////////////////


        // NON transmitted properties... -------------------------------------
        // =====================================================================

        // Determina si esta seleccionado
        [JsonIgnore]
        public bool IsSelected { get; set; }
    }

}
