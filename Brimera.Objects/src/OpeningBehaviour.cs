/*
 * Pairs each of three EOpeningBehaviour values with a French display name, and looks one of them
 * up by value or by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>The opening behaviours a sales type offers, with their names (as LevelMode).</summary>
    public class OpeningBehaviour
    {
        public EOpeningBehaviour Value { get; set; }

        public string DisplayName { get; set; }

        public static IEnumerable<OpeningBehaviour> GetOpeningBehaviours()
        {
            // The objects are built anew on each call, so a caller that edits one changes nothing
            // for later calls.
            return new[]
            {
                new OpeningBehaviour { Value = EOpeningBehaviour.Open, DisplayName = "OUVRIR" },
                new OpeningBehaviour { Value = EOpeningBehaviour.New, DisplayName = "NOUVELLE COMMANDE" },
                new OpeningBehaviour { Value = EOpeningBehaviour.Select, DisplayName = "SÉLECTION" }
            };
        }

        public static OpeningBehaviour GetById(EOpeningBehaviour value) => GetOpeningBehaviours().FirstOrDefault(it => it.Value == value);

        /// <summary>
        /// Matches the display name exactly, case and accents included; an unknown value or name
        /// gives null.
        /// </summary>
        public static OpeningBehaviour GetByName(string value) => GetOpeningBehaviours().FirstOrDefault(it => it.DisplayName == value);
    }
}
