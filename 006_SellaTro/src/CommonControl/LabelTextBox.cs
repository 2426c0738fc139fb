using SellaTro.CBSControl.CBS6Control;

namespace SellaTro.CommonControl
{
    /// <summary>
    /// The captioned text box under the name the older settings panel (CBSControl/SetConfig)
    /// uses; it is the ComLabelTextBox that the newer settings window places for the same fields.
    /// </summary>
    public class LabelTextBox : ComLabelTextBox
    {
    }
}
