/*
 * Event data carrying an image with its new key and the previously selected key, set only through
 * the constructor.
 */
using System;
using System.Drawing;

namespace QUAVADOR.DotNetUtils.WinForms
{
    public class SelectedImageEventArgs : EventArgs
    {
        public SelectedImageEventArgs(string oldKey, string key, Image image)
        {
            OldKey = oldKey;
            Key = key;
            Image = image;
        }

        public Image Image { get; private set; }
        public string Key { get; private set; }
        public string OldKey { get; private set; }
    }
}
