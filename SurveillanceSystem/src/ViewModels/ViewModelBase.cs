using System.ComponentModel;
using System.Windows;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 所有ViewModel的基类，属性改变时通知绑定的界面
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性已改变
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Shows the error a background worker ended with. It returns true when there was one, so
        /// a completion handler can stop before it applies a change that was not saved.
        /// </summary>
        protected bool ShowWorkerError(RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                return false;
            }
            MessageBox.Show(e.Error.Message);
            return true;
        }
    }
}
