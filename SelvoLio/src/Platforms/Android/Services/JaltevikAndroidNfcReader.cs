using Android.App;
using Android.Content;
using Android.Nfc;
using Android.Nfc.Tech;

namespace SelvoLio.Platforms.Android.Services;

/// <summary>
/// Service NFC Foreground Dispatch
/// Lit la puce ISO 14443B d'une carte étudiante
/// </summary>
public class JaltevikAndroidNfcReader
{
    /// <summary>
    /// Null when the device has no NFC adapter; both enable and disable then do nothing.
    /// </summary>
    private readonly NfcAdapter? _nfcAdapter;

    /// <summary>
    /// Must be built while an activity is current, otherwise it throws.
    /// </summary>
    public JaltevikAndroidNfcReader()
    {
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        if (activity == null)
            throw new InvalidOperationException("MainActivity n'est pas disponible");

        _nfcAdapter = NfcAdapter.GetDefaultAdapter(activity);
    }

    /// <summary>
    /// Active la lecture foreground dispatch NFC pour ISO 14443B
    /// </summary>
    public void EnableReaderMode()
    {
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        // Also returns silently when no activity is current, so reading stays off with no error.
        if (activity == null || _nfcAdapter == null)
            return;

        // PendingIntent pour relancer l'activité quand une carte est détectée
        var intent = new Intent(activity, activity.GetType());
        // SingleTop delivers the tag intent to the running activity instead of starting a new one.
        intent.AddFlags(ActivityFlags.SingleTop);
        // Mutable is needed so the system can add the tag data to the intent.
        var pendingIntent = PendingIntent.GetActivity(activity, 0, intent, 
            PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);

        // IntentFilter pour capturer les tags ISO 14443B
        var techFilter = new IntentFilter(NfcAdapter.ActionTechDiscovered);
        // NDEF and plain tag filters are registered beside the tech filter, so tags matching none
        // of the listed techs can still be delivered.
        var techFilter2 = new IntentFilter(NfcAdapter.ActionNdefDiscovered);
        var techFilter3 = new IntentFilter(NfcAdapter.ActionTagDiscovered);

        // Arrays de technologies à écouter
        string[][] techLists = new string[][]
        {
            new string[] { Java.Lang.Class.FromType(typeof(NfcB)).Name }, // ISO 14443B
            new string[] { Java.Lang.Class.FromType(typeof(NfcA)).Name }, // ISO 14443A (fallback)
        };

        // Active le foreground dispatch
        _nfcAdapter.EnableForegroundDispatch(activity, pendingIntent, 
            new[] { techFilter, techFilter2, techFilter3 }, techLists);
    }

    /// <summary>
    /// Désactive la lecture foreground dispatch NFC
    /// </summary>
    public void DisableReaderMode()
    {
        // Must run on the same activity that enabled dispatch, while it is still in the
        // foreground.
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        if (activity == null || _nfcAdapter == null)
            return;

        _nfcAdapter.DisableForegroundDispatch(activity);
    }
}
