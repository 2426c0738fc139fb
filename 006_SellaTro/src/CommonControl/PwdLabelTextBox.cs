using SellaTro.CBSControl.CBS6Control;

namespace SellaTro.CommonControl
{
    /// <summary>
    /// The captioned password box under the name the older settings panel (CBSControl/SetConfig)
    /// uses; it is the ComPwdLabelTextBox that the newer settings window places for the same field.
    /// </summary>
    public class PwdLabelTextBox : ComPwdLabelTextBox
    {
    }
}
