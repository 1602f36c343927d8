using System.Collections.ObjectModel;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    public class PictureManagementViewModel : ViewModelBase
    {

        public PictureManagementViewModel(User loginUser, ObservableCollection<Map> maps)
        {
        }
    }
}
