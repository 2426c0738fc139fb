// Stand-in for the ComPassword password-entry control (outside code that can't be had here): a
// Windows Forms text box that masks what is typed and gives it back as Value.
namespace ComPassword
{
    using System.Windows.Forms;

    public class PasswordBox : TextBox
    {
        public PasswordBox()
        {
            UseSystemPasswordChar = true;
        }

        /// <summary>The typed password.</summary>
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
