namespace SelvoLio.Views;

/// <summary>A character key of the on-screen keyboard (KeyboardDialog): a button whose text is the character it sends.</summary>
public class KeyPadButton : Button
{
}

/// <summary>A function key of the on-screen keyboard (KeyboardDialog): case and symbol toggles, shown by an image.</summary>
public class CardButton : Button
{
}
