/*
 * Base observable model for one product entry. It holds the Product, its offered and eligible
 * price states, and the flags for menu images. Each read of AddProductCommand builds a command
 * that runs AddProductCommandAction, which is guarded by a one-permit semaphore. SetDefaultValue
 * resets the image flag, picks the starting quantity from IsMultipleProduct, hooks default-filling
 * of hidden dynamic fields and starts the price-state setup without awaiting it.
 */
using Brimera.Objects;
using System.Linq.Expressions;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public abstract partial class AbstractProductModel : BaseObservableModel, IJSONSerialize<AbstractProductModel>
{
    #region Commands
    /// <summary>
    /// One permit, so only one add-to-cart action runs at a time for this model.
    /// </summary>
    protected SemaphoreSlim executeAddToCartLock = new(1, 1);

    /// <summary>
    /// Command sur le click 
    /// </summary>
    [JsonInclude]
    public ICommand AddProductCommand
    {
        // A new Command is built on every read. The setter discards its value, so deserialized
        // JSON cannot replace the command.
        get => new Command(_ => AddProductCommandAction(_));
        set
        { }
    }

    protected virtual async void AddProductCommandAction(object? _)
    {
        // Blocks for at most 10 ms. A second tap while an add is still running fails here and is
        // logged, not queued.
        if (executeAddToCartLock.Wait(10))
        {
            try
            {
                await AddProduct(_);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is not rethrown.
                _log.Error($"Error on AddProductCommandAction: {ex.Message}");
            }
            finally
            {
                // Released in finally, so a failing AddProduct does not leave the lock held.
                executeAddToCartLock.Release();
            }
        }
        else
        {
            _log.Error("Error on AddProductCommandAction: Cannot validate.");
            // The rejected path also calls HideLoading.
            HideLoading();
        }
    }

    #endregion

    public override void SetDefaultValue()
    {
        base.SetDefaultValue();
        IsImageTaken = false;
        // For example, a simple product with no options, age check, dynamic fields or menus starts
        // at 0; any other product starts at 1.
        SelectedQuantity = IsMultipleProduct ? 0 : 1;
        SetDefaultDynamicFields();
        // Fire-and-forget: SetDefaultValue returns before the price state is set, and failures of
        // that task are not observed here.
        _ = SetPriceStateProduct();
    }


    #region Getters/Setters

    [ObservableProperty]
    public partial Product? Product { get; set; } = null;

    [ObservableProperty]
    public partial bool ServerRestart { get; set; }

    public bool ProductPriceStateOfferedIsNotMain
    {
        get
        {
            // True only when an offered state exists and its Id differs from the main product's
            // Id.
            return ProductPriceStateOffered != null && Product != null &&
                ProductPriceStateOffered.Id != Product.Id;
        }
    }
    public bool ProductPriceStateEligibleOfferedIsNotMain
    {
        get
        {
            return ProductPriceStateEligibleOffered != null && Product != null &&
                ProductPriceStateEligibleOffered.Id != Product.Id;
        }
    }
    
    [ObservableProperty]
    public partial bool IsBanned { get; set; }

    [ObservableProperty]
    public partial bool ShowHamburgerMenuImage { get; set; }

    public bool ShowHamburgerMenuDynamicButtonImage
    {
        get { return ShowHamburgerMenuImage || IsBanned; }
    }

    /// <summary>
    /// On set les valeurs par défaut des champs dynamiques
    /// </summary>
    internal void SetDefaultDynamicFields()
    {
        // If the collection is null at this moment, no handler is attached, and hidden fields will
        // not get defaults from this method.
        if (ExtraDataFiltered != null)
        {
            ExtraDataFiltered.CollectionChanged += (o, e) =>
            {
                // On any change, the whole collection is rescanned, but only fields that are both
                // disabled and not displayed are given values.
                List<DynamicField>? notDisplayedField = ExtraDataFiltered?.Where(f => f.IsDisabled && f.Displayed == false).ToList();
                if (notDisplayedField != null)
                {
                    foreach (DynamicField df in notDisplayedField)
                    {
                        if (!String.IsNullOrEmpty(df.DefaultValue))
                        {
                            // For example, an ARGENT default of "15" becomes int 15. A PALIER or
                            // PERCENT default of "2.5" becomes 2.5f. If parsing fails, ValueDF is
                            // left unchanged.
                            if (df.Type == DynamicField.DYN_FIELD_TYPE_STRING)
                                df.ValueDF = df.DefaultValue;
                            else if (df.Type == DynamicField.DYN_FIELD_TYPE_ARGENT && int.TryParse(df.DefaultValue, out int amount))
                                df.ValueDF = amount;
                            else if ((df.Type == DynamicField.DYN_FIELD_TYPE_PALIER || df.Type == DynamicField.DYN_FIELD_TYPE_PERCENT) && float.TryParse(df.DefaultValue, out float paliervalue))
                                df.ValueDF = paliervalue;
                        }
                        else
                        {
                            // With no default, string fields get "NA", money fields get 0 and tier
                            // or percent fields get 0f; other types are left untouched.
                            if (df.Type == DynamicField.DYN_FIELD_TYPE_STRING)
                                df.ValueDF = "NA";
                            else if (df.Type == DynamicField.DYN_FIELD_TYPE_ARGENT)
                                df.ValueDF = 0;
                            else if (df.Type == DynamicField.DYN_FIELD_TYPE_PALIER || df.Type == DynamicField.DYN_FIELD_TYPE_PERCENT)
                                df.ValueDF = 0f;
                        }
                    }
                }
            };
        }
    }



    public bool IsMultipleProduct
    {
        // Every condition must hold. When Product is null, each comparison such as null == false
        // is false, so the result is false and the starting quantity is 1.
        get => (IsProductOption == false &&
                   Product?.OptUseAgeValid == false &&
                  Product?.OptUseFreeSupqty == false &&
                  (ExtraDataFiltered == null || ExtraDataFiltered.Count == 0) &&
                  Product?.IsEntryProduct == false &&
                  Product?.IsMenuEntry == false &&
                  Product?.Menus == null);
    }

    /// <summary>
    /// Etat de tous les produits 
    /// </summary>
    public List<ProductPriceState>? AllPriceStateProduct
    {
        // Drops prices that are not available at the date. Returns null when Product or its Prices
        // is null.
        get => Product?.Prices?.Where(ope => ope.NotAvailableAtDate == false).ToList();
    }

    /// <summary>
    /// Etat appliqué au Produit.
    /// Utilisé pour la mise à jour du produit avec les nouveaux prix
    /// </summary>
    [ObservableProperty]
    public partial ProductPriceState? AppliedProductPriceState { get; set; }

    [ObservableProperty]
    public partial ProductPriceState? ProductPriceStateOffered { get; set; }

    [ObservableProperty]
    public partial ProductPriceState? ProductPriceStateEligibleOffered { get; set; }

    #endregion
}
