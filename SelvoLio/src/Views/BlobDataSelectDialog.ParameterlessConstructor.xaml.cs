/*
 * Builds, in code, a page whose view model is resolved from the Ioc container. The page shows a
 * 50-unit-high scroll strip with one button per item in LineCodes, above a form bound to
 * ReviewedBlobDataLine. Tapping an item button or the OK button runs
 * ProcessBlobDataSelectionCommand, with the tapped BlobDataLine or the edited ReviewedBlobDataLine
 * as the parameter.
 */
using System.ComponentModel;
using Brimera.Objects;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Maui.Layouts;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
	/// <summary>
	/// Represents a BlobDataSelectDialog.
	/// </summary>
	public BlobDataSelectDialog()
	{
		// Set before Content so that the string-path bindings below resolve against this view
		// model. GetService returns null if the type is not registered, and then no binding here
		// has a source.
		BindingContext = Ioc.Default.GetService<BlobDataSelectDialogModel>();
		Content =
			  new VerticalStackLayout {

			 	  Margin = new Thickness(20, 5, 20, 5),
					   	Children = {
								new ScrollView {
									Padding = new Thickness(20,5,20,0),
									HeightRequest = 50,
									Orientation = ScrollOrientation.Vertical,
									Content = new HorizontalStackLayout()
										.Bind(BindableLayout.ItemsSourceProperty, "LineCodes")
										.Invoke(layout => BindableLayout.SetItemTemplate(layout, new DataTemplate(() => {
											// The template runs once per LineCodes item, and each
											// button's BindingContext is that BlobDataLine, so its
											// Text and CommandParameter come from the item itself.
											var button = new Button {
											CornerRadius = 20,
											Padding = new Thickness(10),
											FontSize = 14,
											BackgroundColor = Colors.DarkRed
										   };
										   //To bind the property Code from the SourceItem
										   button.SetBinding(Button.TextProperty, static (BlobDataLine a) => a.Code);
										   
										   //Create the and set the binding for the Command
										   var binding  = new Binding() {
										   	 Source = BindingContext,
											 Path = "ProcessBlobDataSelectionCommand"
										   };
										  
										   // An explicit Source is required because the button's
										   // own context is the item, not the view model that
										   // holds the command. BindingContext is the page's view
										   // model, read when the template runs.
										   button.SetBinding(Button.CommandProperty, binding );
										   //To pass as parameters to the command we used line which in this case represent the itemsource we are using 
										   button.SetBinding(Button.CommandParameterProperty, static (BlobDataLine  a) => a);

										   return button;
									})))
							   },
				         new Grid {
							RowDefinitions = Rows.Define( GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto,
								                          GridLength.Auto),
							ColumnDefinitions = Columns.Define(new GridLength(0.7,GridUnitType.Star),
								                               new GridLength(0.2, GridUnitType.Star),
								                               new GridLength(0.1, GridUnitType.Star)),
							Children = {
								new Label() {
									// Labels sit in rows 0, 1 and 3, entries in row 2, the editor
									// in row 4 and OK in row 9. Empty Auto rows collapse to zero
									// height. The star columns split width 0.7/0.2/0.1, so a
									// 1000-unit grid gives 700, 200 and 100.
									Text = $"Code *"

								}.Row(0),
								new Label() {
									Text = $"Name *",
									VerticalOptions = LayoutOptions.Fill

								}.Row(1).Column(1),
								new Label() {
									Text = $"Description"
								}.Row(3),
								new Entry() {
									ReturnType = ReturnType.Done
								}.Bind(Entry.TextProperty, "ReviewedBlobDataLine.Code", mode:BindingMode.TwoWay).Row(2),
								new Entry() {
									ReturnType = ReturnType.Done
								}.Bind(Entry.TextProperty, "ReviewedBlobDataLine.Name", mode:BindingMode.TwoWay).Row(2).Column(1),
								new Editor() {}.Bind(Editor.TextProperty, "ReviewedBlobDataLine.Description", mode:BindingMode.TwoWay).Row(4),
								new Button {
									CornerRadius = 20
								}.Text("OK").Bind(Button.CommandProperty, static (BlobDataSelectDialogModel  a) => a.ProcessBlobDataSelectionCommand)
								 .Bind(Button.CommandParameterProperty, static (BlobDataSelectDialogModel  a) => a.ReviewedBlobDataLine).Row(9).Column(1),
							}
				    }
				}
		};
	}
}
