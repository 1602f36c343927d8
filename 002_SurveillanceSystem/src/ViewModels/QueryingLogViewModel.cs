
namespace SurveillanceSystem.ViewModels
{
    public class QueryingLogViewModel : ViewModelBase
    {

        public QueryingLogViewModel()
        {
        }
    }
}
