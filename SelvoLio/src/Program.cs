/*
 * Starts the app: Main constructs Program and runs it, and the host's CreateMauiApp call goes to
 * MauiProgram.CreateMauiApp.
 */
using SelvoLio.Views;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Controls;

namespace SelvoLio
{
    class Program : MauiApplication
    {
        protected override MauiApp CreateMauiApp()
        {
            return MauiProgram.CreateMauiApp();
        }

        static void Main(string[] args)
        {
            var app = new Program();
            app.Run(args);
        }
    }
}
