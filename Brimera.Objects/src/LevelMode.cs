/*
 * Lists the two level modes with their display labels, and looks one up by enum value or by label.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public class LevelMode
    {
        public ELevelMode Value { get; set; }

        public string DisplayName { get; set; }

        public static IEnumerable<LevelMode> GetLevelModes()
        {
            // Builds a new array of new objects on every call, so results from separate calls are
            // never the same instances; compare Value rather than references.
            return new[]
            {
                new LevelMode
                {
                    Value = ELevelMode.NextLevel,
                    DisplayName = "A SUIVRE"
                },
                new LevelMode
                {
                    Value = ELevelMode.NextGuest,
                    DisplayName = "CLIENT SUIVANT"
                }
            };
        }

        public static LevelMode GetById(ELevelMode levelModeEnum)
        {
            // Returns null when no mode has that value.
            var levelMode = GetLevelModes()
                .Where(it => it.Value == levelModeEnum)
                .FirstOrDefault();

            return levelMode;
        }

        public static LevelMode GetByName(string value)
        {
            // Matches the label exactly, case included, so "a suivre" returns null.
            var levelMode = GetLevelModes()
                .Where(it => it.DisplayName == value)
                .FirstOrDefault();

            return levelMode;
        }
    }
}
