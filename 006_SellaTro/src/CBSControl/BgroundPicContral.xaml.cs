/*
 * Shows one background picture entry and turns mouse-downs on its up, down, edit and delete labels
 * into events. Each event carries the BgroudPic held in the property of that name, and reordering,
 * editing and removal are left to the subscriber.
 */
using SellaTro.Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// BgroundPicContral.xaml 的交互逻辑
    /// </summary>
    public partial class BgroundPicContral : UserControl
    {
        /// <summary>
        /// Assigned by the owner; the events pass it on unchanged, including when it is null.
        /// </summary>
        public BgroudPic BgroudPic { get; set; }

        public BgroundPicContral()
        {
            InitializeComponent();
        }

        public delegate void MoveUpClick(BgroudPic moveObj);
        public event MoveUpClick MoveUpEvent;

        public delegate void MoveDownClick(BgroudPic moveObj);
        public event MoveDownClick MoveDownEvent;

        public delegate void EditClick(BgroudPic moveObj);
        public event EditClick EditEvent;

        public delegate void DeleteClick(BgroudPic moveObj);
        public event DeleteClick DeleteEvent;

        private void lbUp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Every handler here does nothing when no one has subscribed to its event.
            if (MoveUpEvent != null) {
                MoveUpEvent(BgroudPic);
            }
        }

        private void lbDown_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MoveDownEvent != null)
            {
                MoveDownEvent(BgroudPic);
            }
        }

        private void lbEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (EditEvent != null)
            {
                EditEvent(BgroudPic);
            }
        }

        private void lbDelete_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DeleteEvent != null)
            {
                DeleteEvent(BgroudPic);
            }
        }
    }
}
