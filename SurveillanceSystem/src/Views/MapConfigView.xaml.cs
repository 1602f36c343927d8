/*
 * Code-behind for the map editing view that forwards canvas mouse, wheel, drag-and-drop and
 * context-menu events to commands on its MapConfigViewModel. The constructor creates the view
 * model from the device list, the logged-in user and the canvas element itself. DataContext must
 * stay that view model, or the cast in each handler fails. Each handler packs the event sender and
 * arguments into a List<object>, adds the scroll viewer for some events, and runs the matching
 * command synchronously.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using System.Collections.Generic;

namespace SurveillanceSystem.Views
{
    public partial class MapConfigView : ViewBase
    {
        public MapConfigView(ObservableCollection<Device> devices, User loginUser)
        {
            InitializeComponent();
            // InitializeComponent has to run first so the canvas field is assigned before it is
            // handed to the view model, which can then work on map elements directly.
            this.DataContext = new MapConfigViewModel(devices, loginUser, canvas);
        }

        private void canvas_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The command receives one list, so this order (sender, event args, scrollViewer) is
            // the contract with the view model.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasMouseLeftButtonDownCommand.Execute(parameterList);
        }

        private void canvas_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Mouse-up sends only sender and args, with no scroll viewer, so the command gets a
            // two-item list.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasMouseLeftButtonUpCommand.Execute(parameterList);
        }

        private void canvas_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasPreviewMouseMoveCommand.Execute(parameterList);
        }

        private void canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasMouseWheelCommand.Execute(parameterList);
        }

        private void canvas_Drop(object sender, DragEventArgs e)
        {
            // Drop adds the scroll viewer as a third item, as the down, move and wheel handlers
            // do.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            parameterList.Add(scrollViewer);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasDropCommand.Execute(parameterList);
        }

        private void canvas_DragEnter(object sender, DragEventArgs e)
        {
            // DragEnter, like mouse-up and context-menu opening in this view, passes just sender
            // and args.
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasDragEnterCommand.Execute(parameterList);
        }

        private void canvas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(sender);
            parameterList.Add(e);
            MapConfigViewModel mcvm = this.DataContext as MapConfigViewModel;
            mcvm.CanvasContextMenuOpeningCommand.Execute(parameterList);
        }
    }
}
