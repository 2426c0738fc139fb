/*
 * Holds six plain text values, a name, a description, a path, a color value and two image paths,
 * each exposed through a property with no checks.
 */
namespace SellaTro.Entity
{
    public class Theam
    {
      
        #region get set
        /// <summary>
        /// Nothing converts ColorVal or the paths, so they are stored exactly as given and start as
        /// null.
        /// </summary>
        private string name;
        private string desc;
        private string path;
        private string colorVal;
        private string imgPath;
        private string imgPathmain;


        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Desc
        {
            get { return desc; }
            set { desc = value; }
        }
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string ColorVal
        {
            get { return colorVal; }
            set { colorVal = value; }
        }

        public string ImgPath
        {
            get { return imgPath; }
            set { imgPath = value; }
        }
        public string ImgPathMain
        {
            get { return imgPathmain; }
            set { imgPathmain = value; }
        }
        #endregion


    }
}
