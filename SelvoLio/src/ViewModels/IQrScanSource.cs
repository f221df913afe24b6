/*
 * QR scan source that raises PropertyChanged, exposes scan state and button text, and accepts each
 * scanned code asynchronously.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public interface IQrScanSource : INotifyPropertyChanged
{
    bool IsScanning { get; }
    string ScanButtonText { get; }
    ICommand ScanCommand { get; }
    Task OnCodeScannedAsync(string code);
}
