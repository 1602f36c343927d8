/*
 * Hosts the main play area and hands keyboard input to its view model, which receives this control
 * in its constructor and decides what each key does.
 */
namespace SurveillanceSystem.Controls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using SurveillanceSystem.ViewModels;
    
    /// <summary>
    /// MainPlayFrame.xaml 的交互逻辑
    /// </summary>
    public partial class MainPlayFrame : UserControl
    {
        public MainPlayFrame()
        {
            InitializeComponent();
            this.DataContext = new MainPlayViewModel(this);
        }

        /// <summary>
        /// 处理F11快捷键
        /// </summary>
        private void MainGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press reaches the command, not only F11; the list passes this frame first
            // and the key arguments second.
            MainPlayViewModel mainPlayViewModel = this.DataContext as MainPlayViewModel;
            var parameters = new List<object>();
            parameters.Add(this);
            parameters.Add(e);
            mainPlayViewModel.MainPlayFrameFullScreenCommand.Execute(parameters);
        }
    }
}
