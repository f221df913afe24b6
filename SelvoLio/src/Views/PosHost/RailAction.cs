using System;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// One bottom-menu action — a single entry of the kiosk rail sidebar: its code,
/// French and English labels, icon, look, and the callbacks that enable, run and
/// highlight it.
/// </summary>
public sealed record RailAction( string Code ,
                                 string Fr ,
                                 string En ,
                                 string Icon ,
                                 bool Filled ,
                                 string Tone ,
                                 Func<PosOrderViewModel, PosSalesOrderDetailModel, bool> IsEnabled ,
                                 Action<PosOrderViewModel, PosSalesOrderDetailModel> Run ,
                                 Func<PosOrderViewModel, string>? Dynamic = null ,
                                 Func<PosOrderViewModel, PosSalesOrderDetailModel, bool>? IsOn = null );
