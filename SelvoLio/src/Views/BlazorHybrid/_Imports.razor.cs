/*
 * Holds the namespace imports that Razor applies to this folder's components; Execute is empty.
 */
using Brimera.CarreWebComponents.Agent.Pages;
using Brimera.CarreWebComponents.BackOffice;
using SelvoLio.Services;
using Microsoft.Extensions.Logging;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.BlazorHybrid.Layout;

namespace SelvoLio.Views.BlazorHybrid;

public class _Imports
{
    protected void Execute() {}
}
