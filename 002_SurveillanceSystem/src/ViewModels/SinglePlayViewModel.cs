using SurveillanceSystem.Controls;
namespace SurveillanceSystem.ViewModels
{
    public class SinglePlayViewModel : ViewModelBase
    {

        public SinglePlayViewModel(MainPlayFrame mainPlayFrame)
        {
        }
    }
}
