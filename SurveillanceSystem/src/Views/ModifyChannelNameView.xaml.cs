/*
 * Window for renaming a channel. It loads its XAML and binds to the given
 * ModifyChannelNameViewModel.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// ModifyChannelNameView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyChannelNameView : ViewBase
    {
        public ModifyChannelNameView( ModifyChannelNameViewModel mcnvm)
        {
            InitializeComponent();

            this.DataContext = mcnvm;
        }
    }
}
