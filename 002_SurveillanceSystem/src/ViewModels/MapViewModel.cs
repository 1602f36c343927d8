using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    public class MapViewModel : ViewModelBase
    {
        public ICommand CanvasMouseLeftButtonDownCommand { get; set; }
        public ICommand CanvasMouseLeftButtonUpCommand { get; set; }
        public ICommand CanvasPreviewMouseMoveCommand { get; set; }
        public ICommand CanvasMouseWheelCommand { get; set; }
        public ICommand CanvasContextMenuOpeningCommand { get; set; }

        public MapViewModel(ObservableCollection<Device> devices, User loginUser, MainPlayViewModel mainPlayViewModel, Canvas canvas, Canvas thumbnailCanvas)
        {
        }
    }
}
