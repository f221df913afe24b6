using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary
{
    /// <summary>
    /// What the styles converted to C# (the Styles.*.xaml.cs pieces) read: the dictionary they
    /// belong to, under both names they use for it.
    /// </summary>
    private sealed partial class StyleBuilder
    {
        public StylesDictionary dictionary;
        public StylesDictionary __root;
        public global::Microsoft.Maui.Controls.Internals.INameScope iNameScope;
    }

    private sealed partial class ButtonStyleBuilder
    {
        public StylesDictionary __root;
    }

    /// <summary>
    /// Adds the styles built in C# (the Styles.*.xaml.cs pieces) after the ones Styles.xaml
    /// holds: the implicit style of each control, then the keyed styles under the keys the
    /// pages name. A base style is added before the styles built on it.
    /// </summary>
    private void AddStylesBuiltInCode()
    {
        var builder = new StyleBuilder { dictionary = this, __root = this };

        // Implicit styles, one per control type.
        Add(CreateIndicatorViewStyle());
        Add(CreateBorderStyle());
        Add(builder.CreateBoxViewStyle());
        Add((Style)new ButtonStyleBuilder { __root = this }.CreateButtonStyle());
        Add(builder.BuildCheckBoxStyle());
        Add(builder.CreateDatePickerStyle());
        Add(CreateEditorStyle());
        Add(CreateImageButtonStyle());
        Add(CreateLabelStyle());
        Add(builder.CreateProgressBarStyle());
        Add(builder.CreateRadioButtonStyle());
        Add(CreateRefreshViewStyle());
        Add(CreateSearchBarStyle());
        Add(CreateSearchHandlerStyle());
        Add(builder.CreateShadowStyle());
        Add(new StyleFactory().CreateSliderStyle());
        Add(builder.CreateSwipeItemStyle());
        Add(CreateSwitchStyle());
        Add(builder.CreateTimePickerStyle());
        Add(builder.CreatePageStyle());
        Add(builder.CreateShellStyle());
        Add(CreateNavigationPageStyle());
        Add(builder.CreateTabbedPageStyle());
        Add(new ThemedStyleFactory { Owner = this }.CreateActivityIndicatorStyle());

        // Keyed styles.
        Add("FormBorderStyle", builder.CreateFormBorderStyle());
        Add("TransparentButton", CreateTransparentButtonStyle());
        Add("InnerSelectButtonStyle", builder.CreateDropDownButtonStyle());
        Add("OutlinedButtonStyle", new ButtonStyleFactory().CreateOutlineButtonStyle());
        Add("OkButtonStyle", builder.CreateOkButtonStyle());
        Add("TransparentImageButton", builder.CreateImageButtonStyle());
        Add("HeaderCloseButtonStyle", builder.CreateCloseButtonStyle());
        Add("HeaderGoBackwardButtonStyle", builder.CreateBackButtonStyle());
        Add("HeaderOptionsButtonStyle", builder.CreateMenuButtonStyle());
        Add("LabelFieldStyle", CreateFieldLabelStyle());
        Add("LabelSmallFieldStyle", CreateSmallFieldLabelStyle());
        Add("LabelMessageStyle", builder.CreateMessageLabelStyle());
        Add("LabelDialogTitleStyle", builder.CreateTitleLabelStyle());
        Add("PageHeaderGridStyle", CreateSafeAreaHeaderGridStyle());
        Add("SelectableGrid", builder.CreateSelectableGridStyle());
        Add("SelectableBorder", CreateSelectableBorderStyle());
        Add("EntryFieldStyle", builder.CreateEntryStyle());
        Add("IsReadOnlyEntryFieldStyle", CreateReadOnlyEntryStyle());
        Add("EntryKeywordFilterStyle", CreateKeywordEntryStyle());
        Add("LabelRequiredFieldStyle", new Style(typeof(Label)) { BasedOn = (Style)this["LabelFieldStyle"] });
        Add("BackSpaceButtonStyle", (Style)builder.CreateBackSpaceButtonStyle());
        Add("CardBorder", CreateCardBorderStyle());
        Add("ActionButtonStyle", new ButtonStyleFactory().CreateSideButtonStyle());
        Add("ActionButtonStyleWithIcon", new Style(typeof(Button)) { BasedOn = (Style)this["ActionButtonStyle"] });

        // The borderless entry and editor take the field look (the entry on EntryFieldStyle).
        Add((Style)builder.CreateBorderlessEntryStyle());
        Add((Style)builder.CreateBorderlessEditorStyle());
    }
}
