using System.Collections.ObjectModel;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    public class DeviceManagerViewModel : ViewModelBase
    {

        public DeviceManagerViewModel(User loginUser, ObservableCollection<Device> devices)
        {
        }
    }
}
