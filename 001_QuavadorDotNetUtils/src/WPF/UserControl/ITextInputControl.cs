/*
 * InputControl takes the full text and returns a bool, and Parmerters exposes a WPF
 * ItemCollection.
 */
using System;

namespace QUAVADOR.DotNetUtils.WPF.UserControl
{
    public interface ITextInputControl
    {
        bool InputControl(String fullText);
        System.Windows.Controls.ItemCollection Parmerters { get; }
    }
}
