namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared
{
    /// <summary>
    /// Specifies input type for inputs.
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Input type text.
        /// </summary>
        Text,
        
        /// <summary>
        /// Input type number.
        /// </summary>
        Number,
        
        /// <summary>
        /// Input type decimal number.
        /// </summary>
        Decimal,
        /// <summary>Kinds of input the Android edit dialog and EditTextTypeBinding offer.</summary>
        Multiline,
        Password,
        Regular,
        Email,
    }
}
