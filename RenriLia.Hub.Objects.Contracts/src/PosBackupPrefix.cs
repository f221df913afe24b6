namespace RenriLia.Hub.Objects.Contracts;

/// <summary>
/// Pose le préfixe de backup d'une caisse : le <c>pos_id</c> envoyé par le
/// client, <c>trim</c>é, <c>|</c> remplacé par <c>_</c>, les séparateurs de chemin et
/// caractères de contrôle remplacés par <c>-</c>, sans <c>-</c> en tête ni en fin.
/// <para>
/// Les séparateurs sont remplacés à l'intérieur du nom pour ne jamais produire un second
/// niveau de dossier.
/// </para>
/// </summary>
public static class PosBackupPrefix
{
    public static string For(string? posId)
    {
        // Trimming comes before the replacements, so inner spaces stay. Null gives an empty
        // prefix.
        var cleaned = (posId ?? string.Empty).Trim().Replace('|', '_');

        var sb = new System.Text.StringBuilder(cleaned.Length);
        foreach (var c in cleaned)
        {
            sb.Append(c is '/' or '\\' || char.IsControl(c) ? '-' : c);
        }

        // Only dashes are trimmed at the end, e.g. " /a|b/ " becomes "a_b".
        return sb.ToString().Trim('-');
    }
}
