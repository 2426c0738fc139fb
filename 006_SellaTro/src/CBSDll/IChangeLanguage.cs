/*
 * Contract for types that reapply their translated texts through ChangeLanguage.
 */
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSDll
{
    interface IChangeLanguage
    {
        void ChangeLanguage();
    }
}
