using System;

namespace Brimera.Objects.TaskDraw
{
    public static class TaskDrawStore
    {
        // L'objet d'entité d'affaire réutilisé n'arrive pas toujours avec son libellé renseigné : sans
        // secours, la ligne s'enregistre avec un nom vide et le paramétrage se lit alors comme vide.
        public static BusinessEntityPropertyValue ToWrite(Guid businessEntityId, string code, BusinessEntityPropertyValue current, string text, DateTime now)
        {
            return new BusinessEntityPropertyValue
            {
                BusinessEntityId = businessEntityId,
                Code = code,
                Name = current == null || string.IsNullOrEmpty(current.Name) ? code : current.Name,
                ValueString = text,
                xModifiedDate = now
            };
        }
    }
}
