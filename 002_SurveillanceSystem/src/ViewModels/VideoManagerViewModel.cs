using System.Collections.ObjectModel;
using System.Windows.Input;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    public class VideoManagerViewModel : ViewModelBase
    {
        public ICommand PreviewMouseLeftButtonDownOnCellCommand { get; set; }
        public int SelectedPlayFrameIndex { get; set; }
        public ObservableCollection<VideoRecord> VideoRecords { get; set; }

        public VideoManagerViewModel(User loginUser, ObservableCollection<Device> devices, Channel channel)
        {
        }
    }
}
