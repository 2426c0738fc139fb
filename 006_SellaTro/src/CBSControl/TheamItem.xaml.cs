/*
 * A single tile in the theme popup. It shows a theme's description and preview image and keeps the
 * Theam it was built from, which the picker reads back on click.
 */
using SellaTro.Entity;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// TheamItem.xaml 的交互逻辑
    /// </summary>
    public partial class TheamItem : UserControl
    {
        #region 属性
        private Theam theamData;
        public Theam TheamData
        {
            get
            {
                return this.theamData;
            }
            set
            {
                this.theamData = value;
            }
        }
        #endregion
        public TheamItem()
        {
            this.InitializeComponent();
        }

        public TheamItem(Theam theam) : this()
        {
            this.theamData = theam;
            this.bindTheam(theam);
        }
        /// <summary>
        /// 为图片绑定数据
        /// </summary>
        /// <param name="tItem"></param>
        private void bindTheam(Theam tItem)
        {
            try
            {
                this.lbTheamName.Content = tItem.Desc;
                // The image path is built from the app base directory. With a base of X:\app\bin\,
                // the last backslash is at index 10, cutting at index 6 gives X:\app, and ImgPath
                // is appended directly. Errors while building the path or image are swallowed and
                // leave the image empty.
                string imagePath = AppDomain.CurrentDomain.BaseDirectory;
                int slashIndex = imagePath.LastIndexOf("\\");
                imagePath = imagePath.Substring(0, slashIndex - 4) + tItem.ImgPath;
                this.imgTheam.Source = new BitmapImage(new Uri(imagePath));
            }
            catch (Exception)
            {

            }

        }
    }
}
