/*
 * Keeps four stack layouts, one per language, in step with the dialog model's four adjective-name
 * collections. The constructor binds the model, builds the XAML, then subscribes to each
 * collection. Added items are passed to SetBindingValues with their layout, select command, name
 * getter and setter, and the reported index. Removals take out the child at the old index, and
 * other actions such as Reset or Move leave the layouts unchanged.
 */
using System.Collections.Specialized;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class AdjectiveTraductionDialog
{
    public AdjectiveTraductionDialog(AdjectiveTraductionDialogModel dialogModel)
    {
        // The model is assigned before InitializeComponent, so the elements created there inherit
        // it as their binding context.
        BindingContext = dialogModel;

        InitializeComponent();

        // ButtonBack is only set up by InitializeComponent, so this assignment must follow it.
        ButtonBack.Command = dialogModel.NavigateToPreviousPageCommand;

        // Only the French handler passes true as the first argument; the other three pass false.
        // The setter and getter lambdas capture the loop item, so edits reach that item's French
        // name.
        dialogModel.AdjectiveNameItemsFR.CollectionChanged += (sender, args) =>
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                // The null-forgiving operator assumes every Add event carries NewItems.
                foreach (AdjectiveNameItem adjectiveNameItem in args.NewItems!)
                {
                    SetBindingValues(true, adjectiveNameItem, _adjectiveNameItemsStackLayoutFR, dialogModel.SelectNameFRCommand, nameChange => adjectiveNameItem.NameFR = nameChange, () => adjectiveNameItem.NameFR, args.NewStartingIndex);
                }
            }

            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                // This assumes the layout's children line up one-to-one, in order, with the French
                // collection.
                _adjectiveNameItemsStackLayoutFR.Children.RemoveAt(args.OldStartingIndex);
            }
        };

        dialogModel.AdjectiveNameItemsEN.CollectionChanged += (sender, args) =>
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (AdjectiveNameItem adjectiveNameItem in args.NewItems!)
                {
                    SetBindingValues(false, adjectiveNameItem, _adjectiveNameItemsStackLayoutEN, dialogModel.SelectNameENCommand, nameChange => adjectiveNameItem.NameEN = nameChange, () => adjectiveNameItem.NameEN, args.NewStartingIndex);
                }
            }

            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                _adjectiveNameItemsStackLayoutEN.Children.RemoveAt(args.OldStartingIndex);
            }
        };
        
        dialogModel.AdjectiveNameItemsES.CollectionChanged += (sender, args) =>
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (AdjectiveNameItem adjectiveNameItem in args.NewItems!)
                {
                    SetBindingValues(false, adjectiveNameItem, _adjectiveNameItemsStackLayoutES, dialogModel.SelectNameESCommand, nameChange => adjectiveNameItem.NameES = nameChange, () => adjectiveNameItem.NameES, args.NewStartingIndex);
                }
            }

            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                _adjectiveNameItemsStackLayoutES.Children.RemoveAt(args.OldStartingIndex);
            }
        };
        
        // German follows the same add and remove mapping as the English and Spanish handlers.
        dialogModel.AdjectiveNameItemsDE.CollectionChanged += (sender, args) =>
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (AdjectiveNameItem adjectiveNameItem in args.NewItems!)
                {
                    SetBindingValues(false, adjectiveNameItem, _adjectiveNameItemsStackLayoutDE, dialogModel.SelectNameDECommand, nameChange => adjectiveNameItem.NameDE = nameChange, () => adjectiveNameItem.NameDE, args.NewStartingIndex);
                }
            }

            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                _adjectiveNameItemsStackLayoutDE.Children.RemoveAt(args.OldStartingIndex);
            }
        };
    }
}
