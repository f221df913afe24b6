using System;
using System.Collections.Generic;

namespace Brimera.Objects;

/// <summary>
/// Rollback best-effort d'une écriture multi-états : les stores sont distincts,
/// donc pas de vraie transaction cross-état. On capture l'état antérieur avant
/// chaque écriture (sauvegarde ou suppression) et on le réécrit pour chaque étape
/// déjà appliquée si une étape suivante échoue.
/// </summary>
public sealed class ConfigTransaction
{
    /// <summary>
    /// One closure per tracked step, holding the state captured before that step's write.
    /// </summary>
    private readonly List<Action> _Restores = new();

    public int Count => _Restores.Count;

    /// <summary>
    /// Capture un état avant écriture : <paramref name="read"/> lit l'état courant
    /// (null si absent) et <paramref name="write"/> le restaure (null = supprimer).
    /// </summary>
    public void Track<T>(Func<T> read, Action<T> write)
    {
        // Read immediately, so Track must be called before the write it protects.
        T before = read();
        _Restores.Add(() => write(before));
    }

    /// <summary>
    /// Rejoue les restaurations dans l'ordre inverse. Retourne le nombre de
    /// restaurations en échec.
    /// </summary>
    public int Rollback()
    {
        int failed = 0;
        // Reverse order, so when one state is tracked twice, the earliest snapshot is written last
        // and wins.
        for (int i = _Restores.Count - 1; i >= 0; i--)
        {
            try
            {
                _Restores[i]();
            }
            catch (Exception)
            {
                // A failing restore does not stop the others; the caller gets only the count.
                failed++;
            }
        }

        return failed;
    }
}
