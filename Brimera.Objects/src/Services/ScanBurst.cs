namespace Brimera.Objects.Services;

/// <summary>
///     Detection d'une rafale de saisie = scan (douchette ou QR code) vs saisie
///     manuelle.
///     Une rafale est une suite de touches arrivant a moins de
///     <see cref="MaxGapMs" /> ms d'intervalle (une saisie humaine est plus lente).
///     Un scan est une rafale d'au moins <see cref="MinKeys" /> touches suivie d'une
///     touche Entree arrivant au plus tard <see cref="MaxGapMs" /> ms apres la
///     derniere touche.
///     Les caracteres de separation (code ASCII inferieur a 32) sont memorises a part.
/// </summary>
public sealed class ScanBurst
{
    /// <summary>
    ///     Ecart maximum (ms) entre deux touches d'une meme rafale. Au-dela, c'est
    ///     une saisie humaine.
    /// </summary>
    public const int MaxGapMs = 30;

    /// <summary>
    ///     Nombre de caracteres minimum pour qu'une rafale soit consideree comme un scan
    /// </summary>
    public const int MinKeys = 4;

    /// <summary>
    ///     Ecart maximum (ms) entre la derniere touche precedente et le debut d'une
    ///     nouvelle rafale pour que son caractere de separation soit retenu comme
    ///     <see cref="LeadUsChar" />.
    /// </summary>
    public const int LeadMaxGapMs = 200;

    /// <summary>
    /// _UsText is cleared at each new burst. _AllUsText keeps building up until Reset.
    /// </summary>
    private readonly System.Text.StringBuilder _UsText = new();
    private readonly System.Text.StringBuilder _AllUsText = new();
    private int _KeyCount;
    private long _LastKeyTimeMs;
    private char? _LastUsChar;

    /// <summary>
    ///     Caracteres de separation (code inferieur a 32) de la rafale en cours
    /// </summary>
    public string UsText => _UsText.ToString();

    /// <summary>
    ///     Ensemble des caracteres de separation (code inferieur a 32) recus depuis
    ///     le dernier <see cref="Reset" />
    /// </summary>
    public string AllUsText => _AllUsText.ToString();

    /// <summary>
    ///     Caractere de separation de la touche precedant le debut de la rafale,
    ///     si elle est arrivee au plus <see cref="LeadMaxGapMs" /> ms avant, sinon null.
    /// </summary>
    public char? LeadUsChar { get; private set; }

    /// <summary>
    ///     Enregistre une touche, a l'instant <paramref name="timeMs" />,
    ///     <paramref name="usChar" /> etant son code si c'est un caractere de separation
    ///     (ASCII inferieur a 32), null sinon. Retourne true si la
    ///     touche demarre une nouvelle rafale (premiere touche, ou ecart superieur a
    ///     <see cref="MaxGapMs" /> ms avec la touche precedente).
    /// </summary>
    public bool Add(long timeMs, char? usChar)
    {
        // A gap of exactly MaxGapMs stays in the same burst. Example: keys at 0, 20 and 50 ms form
        // one burst; a key at 81 ms starts a new one.
        var newBurst = _KeyCount == 0 || timeMs - _LastKeyTimeMs > MaxGapMs;
        if (newBurst)
        {
            // Computed before the counters are reset, from the last key of the previous burst.
            // Example: a separator at 1000 ms followed by a burst starting at 1150 ms gives that
            // separator; one starting at 1250 ms gives null.
            LeadUsChar = _KeyCount > 0 && timeMs - _LastKeyTimeMs <= LeadMaxGapMs
                         ? _LastUsChar
                         : null;
            _UsText.Clear();
            _KeyCount = 0;
        }

        if (usChar != null)
        {
            _UsText.Append(usChar.Value);
            _AllUsText.Append(usChar.Value);
        }

        // Separator keys count too, so they contribute to MinKeys.
        _KeyCount++;
        _LastKeyTimeMs = timeMs;
        _LastUsChar = usChar;
        return newBurst;
    }

    /// <summary>
    ///     True si une touche Entree arrivee a <paramref name="enterTimeMs" />
    ///     termine une rafale considerable comme un scan : au moins
    ///     <see cref="MinKeys" /> caracteres et Entree arrivee au plus tard
    ///     <see cref="MaxGapMs" /> ms apres la derniere touche.
    ///     Une Entree isolee (saisie manuelle + Entree) n'en termine jamais.
    /// </summary>
    public bool EndsScan(long enterTimeMs)
    {
        // The Enter key is not passed to Add. Example: 4 keys, the last at 100 ms, and Enter at
        // 130 ms is a scan; Enter at 131 ms is not.
        return _KeyCount >= MinKeys && enterTimeMs - _LastKeyTimeMs <= MaxGapMs;
    }

    /// <summary>
    ///     Efface la rafale en cours (caracteres memorises, compteur de touches et
    ///     dernier timing), a appeler quand le scan ou la session est traite.
    /// </summary>
    public void Reset()
    {
        // _KeyCount at 0 makes the next Add start a burst whatever its timing, with LeadUsChar
        // null.
        _UsText.Clear();
        _AllUsText.Clear();
        _KeyCount = 0;
        _LastKeyTimeMs = 0;
        _LastUsChar = null;
        LeadUsChar = null;
    }
}
