using System.Windows;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    public class LockWindowViewModel : ViewModelBase
    {

        public LockWindowViewModel(User loginUser, Window unlockView)
        {
        }
    }
}
