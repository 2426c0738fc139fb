/*
 * Base user control offering an empty, overridable InitLanguage hook for derived controls.
 */
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    public class UserControlBase : UserControl
    {
        public UserControlBase() { }

        public virtual void InitLanguage() { }
    }
}
