/*
 * Hosts a Windows Forms control inside a WPF user control and keeps its native window handle. It
 * relays the hosted panel's mouse down, move and up events to the matching PlayViewModel commands,
 * each as a two-item list holding the sender, then the event args.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using SurveillanceSystem.ViewModels;
using System.Collections.Generic;
namespace SurveillanceSystem.Controls
{
    public partial class PlayFrame : System.Windows.Controls.UserControl
    {
        private System.IntPtr hwnd;
        public System.IntPtr Hwnd
        {
            get { return hwnd; }
            set { hwnd = value; }
        }
        
        public PlayFrame()
        {
            InitializeComponent();
            // Reading Handle creates the hosted control's native window if it does not exist yet.
            // It is stored before the view model is built, so the handle is already set when the
            // view model receives this control.
            this.Hwnd = this.windowsFormsHost.Child.Handle;
            this.DataContext = new PlayViewModel(this);
        }


        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            PlayViewModel playViewModel = this.DataContext as PlayViewModel;
            List<object> list = new List<object>();
            list.Add(sender);
            list.Add(e);
            playViewModel.MouseDownCommand.Execute(list);
        }

        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            PlayViewModel playViewModel = this.DataContext as PlayViewModel;
            List<object> list = new List<object>();
            list.Add(sender);
            list.Add(e);
            playViewModel.MouseMoveCommand.Execute(list);
        }

        private void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            PlayViewModel playViewModel = this.DataContext as PlayViewModel;
            List<object> list = new List<object>();
            list.Add(sender);
            list.Add(e);
            playViewModel.MouseUpCommand.Execute(list);
        }

    }
}
