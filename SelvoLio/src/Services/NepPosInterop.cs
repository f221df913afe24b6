using System.Runtime.InteropServices;

namespace SelvoLio.Services;

/// <summary>
/// Imports P/Invoke du <c>NepPosDLL64</c>, liés via Source Generator
/// (<see cref="LibraryImportAttribute"/>).
/// </summary>
internal static partial class NepPosInterop
{
    /// <summary>
    /// The name has no extension, so the runtime applies the platform prefix and suffix when
    /// loading the library.
    /// </summary>
    private const string LibName = "NepPosDLL64";

    // === FONCTIONS DE BASE ===

    /// <summary>
    /// The EFT address is the terminal's "ip:port"; a return of zero or less is an error.
    /// </summary>
    [LibraryImport(LibName, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial int InitNepLib(string eftAddress);

    [LibraryImport(LibName)]
    internal static partial int CloseNepLib();

    /// <summary>Zero means the terminal answered.</summary>
    [LibraryImport(LibName, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial int DoPing(string eftAddress);

    [LibraryImport(LibName)]
    internal static partial int GetEftComNumber();

    /// <summary>
    /// Zero is returned on failure; NepMessage checks for it and throws.
    /// </summary>
    [LibraryImport(LibName)]
    internal static partial nint CreateNepMessage();

    /// <summary>
    /// The returned pointer is read as UTF-8 by PtrToString, and zero marks the end of the field
    /// list.
    /// </summary>
    [LibraryImport(LibName)]
    internal static partial nint GetNepFieldNameAt(nint message, int index);

    /// <summary>A return of zero or less is a failure; NepMessage throws on it.</summary>
    [LibraryImport(LibName, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial int SetNepField(nint message, string name, string value);

    /// <summary>Zero when the message has no such field; otherwise a UTF-8 string owned by the message.</summary>
    [LibraryImport(LibName, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint GetNepField(nint message, string name);

    /// <summary>Zero past the last occurrence of the field.</summary>
    [LibraryImport(LibName, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint GetRepeatableNepField(nint message, string name, int index);

    [LibraryImport(LibName)]
    internal static partial int FreeNepMessage(nint message);

    [LibraryImport(LibName)]
    internal static partial int SendNepMessage(nint message);

    /// <summary>
    /// Return is below zero on error, zero on timeout and above zero when a message arrived.
    /// </summary>
    [LibraryImport(LibName)]
    internal static partial int ReceiveNepMessage(nint message, int timeoutMs);

    /// <summary>Log file path, passed as a single string argument.</summary>
    [LibraryImport(LibName, EntryPoint = "setLogPath", StringMarshalling = StringMarshalling.Utf8)]
    internal static partial int SetLogPath(string logPath);

    // === 3 FONCTIONS LOG CONFIG NON-VARIADIC ===

    [LibraryImport(LibName, EntryPoint = "setLogLevel")]
    internal static partial int SetLogLevel(int logLevel);

    /// <summary>
    /// The size and count are passed unsigned, so negative values cannot reach the native side.
    /// </summary>
    [LibraryImport(LibName, EntryPoint = "setLogFileSize")]
    internal static partial int SetLogFileSize(uint fileSize);

    [LibraryImport(LibName, EntryPoint = "setLogFileCount")]
    internal static partial int SetLogFileCount(uint fileCount);

    /// <summary>Le bool est transmis au natif sous forme de char (1 si logToStdout, sinon 0).</summary>
    [LibraryImport(LibName, EntryPoint = "setLogToStdout")]
    internal static partial int SetLogToStdout([MarshalAs(UnmanagedType.I1)] bool logToStdout);

    // === UTILITAIRES MANAGÉS (non-exportés par .so/.dll) ===

    internal static string? PtrToString(nint ptr)
        => ptr == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(ptr);
}
