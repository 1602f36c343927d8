/*
 * Code-behind for the runtime map view. It builds a MapViewModel from the devices, the logged-in
 * user, the main play view model, and both the main canvas and the thumbnail canvas, then relays
 * canvas input events to the view model's commands. Each handler wraps sender, event args and,
 * except on mouse-up, the scroll viewer in a List<object> and executes the command directly. It
 * has no drag-and-drop handlers, and its context-menu handler also passes the scroll viewer.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace SurveillanceSystem.Views
{
    public partial class MapView : ViewBase
    {
        public MapView(ObservableCollection<Device> devices, User loginUser, MainPlayViewModel mpvm)
        {
            InitializeComponent();
            // InitializeComponent runs first so canvas and thumbnailCanvas are assigned before the
            // view model receives them.
            this.DataContext = new MapViewModel(devices, loginUser, mpvm, canvas, thumbnailCanvas);
        }

        private void canvas_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapViewModel mcvm = this.DataContext as MapViewModel;
            mcvm.CanvasMouseLeftButtonDownCommand.Execute(parameterList);
        }

        private void canvas_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Mouse-up is the only handler here that leaves out the scroll viewer, so its command
            // gets a two-item list.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            MapViewModel mcvm = this.DataContext as MapViewModel;
            mcvm.CanvasMouseLeftButtonUpCommand.Execute(parameterList);
        }

        private void canvas_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapViewModel mcvm = this.DataContext as MapViewModel;
            mcvm.CanvasPreviewMouseMoveCommand.Execute(parameterList);
        }

        private void canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapViewModel mcvm = this.DataContext as MapViewModel;
            mcvm.CanvasMouseWheelCommand.Execute(parameterList);
        }

        private void canvas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The scroll viewer is added as the third item here, so the context-menu command
            // receives a three-item list.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapViewModel mcvm = this.DataContext as MapViewModel;
            mcvm.CanvasContextMenuOpeningCommand.Execute(parameterList);
        }
    }
}
