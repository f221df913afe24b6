using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary
{
    /// <summary>
    /// What the styles converted to C# (the Styles.*.xaml.cs pieces) read: the dictionary they
    /// belong to, under both names they use for it.
    /// </summary>
    private sealed partial class gr
    {
        public StylesDictionary jsk;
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
        var gr = new gr { jsk = this, __root = this };

        // Implicit styles, one per control type.
        Add(CreateIndicatorViewStyle());
        Add(CreateBorderStyle());
        Add(gr.CreateBoxViewStyle());
        Add((Style)new ButtonStyleBuilder { __root = this }.CreateButtonStyle());
        Add((Style)gr.BuildCheckBoxStyle());
        Add(gr.CreateDatePickerStyle());
        Add(CreateEditorStyle());
        Add(CreateImageButtonStyle());
        Add(CreateLabelStyle());
        Add(gr.CreateProgressBarStyle());
        Add(gr.CreateRadioButtonStyle());
        Add(CreateRefreshViewStyle());
        Add(CreateSearchBarStyle());
        Add(CreateSearchHandlerStyle());
        Add(gr.CreateShadowStyle());
        Add(new StyleFactory().CreateSliderStyle());
        Add(gr.CreateSwipeItemStyle());
        Add(CreateSwitchStyle());
        Add(gr.CreateTimePickerStyle());
        Add(gr.CreatePageStyle());
        Add(gr.CreateShellStyle());
        Add(CreateNavigationPageStyle());
        Add(gr.CreateTabbedPageStyle());
        Add(new ThemedStyleFactory { Owner = this }.CreateActivityIndicatorStyle());

        // Keyed styles.
        Add("FormBorderStyle", gr.CreateFormBorderStyle());
        Add("TransparentButton", CreateTransparentButtonStyle());
        Add("InnerSelectButtonStyle", gr.CreateDropDownButtonStyle());
        Add("OutlinedButtonStyle", new ButtonStyleFactory().CreateOutlineButtonStyle());
        Add("OkButtonStyle", gr.CreateOkButtonStyle());
        Add("TransparentImageButton", gr.CreateImageButtonStyle());
        Add("HeaderCloseButtonStyle", gr.CreateCloseButtonStyle());
        Add("HeaderGoBackwardButtonStyle", gr.CreateBackButtonStyle());
        Add("HeaderOptionsButtonStyle", gr.CreateMenuButtonStyle());
        Add("LabelFieldStyle", CreateFieldLabelStyle());
        Add("LabelSmallFieldStyle", CreateSmallFieldLabelStyle());
        Add("LabelMessageStyle", gr.CreateMessageLabelStyle());
        Add("LabelDialogTitleStyle", gr.CreateTitleLabelStyle());
        Add("PageHeaderGridStyle", CreateSafeAreaHeaderGridStyle());
        Add("SelectableGrid", gr.CreateSelectableGridStyle());
        Add("SelectableBorder", CreateSelectableBorderStyle());
        Add("EntryFieldStyle", gr.CreateEntryStyle());
        Add("IsReadOnlyEntryFieldStyle", CreateReadOnlyEntryStyle());
        Add("EntryKeywordFilterStyle", CreateKeywordEntryStyle());
        Add("LabelRequiredFieldStyle", new Style(typeof(Label)) { BasedOn = (Style)this["LabelFieldStyle"] });
        Add("BackSpaceButtonStyle", (Style)gr.CreateBackSpaceButtonStyle());
        Add("CardBorder", CreateCardBorderStyle());
        Add("ActionButtonStyle", new ButtonStyleFactory().CreateSideButtonStyle());
        Add("ActionButtonStyleWithIcon", new Style(typeof(Button)) { BasedOn = (Style)this["ActionButtonStyle"] });

        // The borderless entry and editor take the field look (the entry on EntryFieldStyle).
        Add((Style)gr.CreateBorderlessEntryStyle());
        Add((Style)gr.CreateBorderlessEditorStyle());
    }
}
