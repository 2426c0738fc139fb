namespace SellaTro.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Images of the Windows Forms camera window (NTCamera/NTCameraForm), read from
    /// Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SellaTro.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap btn_download_closed
        {
            get { return (Bitmap)ResourceManager.GetObject("btn_download_closed", resourceCulture); }
        }

        internal static Bitmap btn_NTCame_Delete
        {
            get { return (Bitmap)ResourceManager.GetObject("btn_NTCame_Delete", resourceCulture); }
        }

        internal static Bitmap btn_NTCamera_blue
        {
            get { return (Bitmap)ResourceManager.GetObject("btn_NTCamera_blue", resourceCulture); }
        }

        internal static Bitmap btn_NTCamera_Toggle
        {
            get { return (Bitmap)ResourceManager.GetObject("btn_NTCamera_Toggle", resourceCulture); }
        }
    }
}
