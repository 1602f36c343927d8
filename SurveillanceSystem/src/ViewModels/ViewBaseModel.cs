/*
 * Supplies static window-chrome commands shared by every view: close, minimize, maximize/restore
 * and title-bar dragging. Each command is created lazily on first read and then reused, so all
 * bindings point at the same instance. Handlers receive a List<object> command parameter whose
 * first item is the target Window. Further items carry the click's MouseButtonEventArgs or a flag
 * for closing. What CloseWindow does depends on the IsCloseMainWindowByLogin setting.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// The instance constructor does nothing; every command and handler is static.
    /// </summary>
    public class ViewBaseModel
    {
        private static ICommand closeWindowCommand = null;
        public static ICommand CloseWindowCommand
        {
            get
            {
                if (closeWindowCommand == null)
                {
                    closeWindowCommand = new DelegateCommand<List<object>>(CloseWindow);
                }
                return closeWindowCommand;
            }
        }

        private static ICommand minimizeWindowCommand = null;
        public static ICommand MinimizeWindowCommand
        {
            get
            {
                if (minimizeWindowCommand == null)
                {
                    minimizeWindowCommand = new DelegateCommand<List<object>>(MinimizeWindow);
                }
                return minimizeWindowCommand;
            }
        }

        private static ICommand switchWindowStateCommand = null;
        public static ICommand SwitchWindowStateCommand
        {
            get
            {
                if (switchWindowStateCommand == null)
                {
                    switchWindowStateCommand = new DelegateCommand<List<object>>(SwitchWindowState);
                }
                return switchWindowStateCommand;
            }
        }

        private static ICommand mouseLeftButtonDownOnTitleBarCommand = null;
        public static ICommand MouseLeftButtonDownOnTitleBarCommand
        {
            get
            {
                if (mouseLeftButtonDownOnTitleBarCommand == null)
                {
                    mouseLeftButtonDownOnTitleBarCommand = new DelegateCommand<List<object>>(MouseLeftButtonDownOnTitleBar);
                }
                return mouseLeftButtonDownOnTitleBarCommand;
            }
        }

        private static ICommand lockWindowCommand = null;
        public static ICommand LockWindowCommand
        {
            get
            {
                if (lockWindowCommand == null)
                {
                    lockWindowCommand = new DelegateCommand<List<object>>(LockWindow);
                }
                return lockWindowCommand;
            }
        }

        private static ICommand openMenuCommand = null;
        public static ICommand OpenMenuCommand
        {
            get
            {
                if (openMenuCommand == null)
                {
                    openMenuCommand = new DelegateCommand(OpenMenu);
                }
                return openMenuCommand;
            }
        }

        public ViewBaseModel()
        {
            
        }

        /// <summary>
        /// Toggles only between Maximized and Normal, so a minimized window is left as it is. An
        /// empty list or a first item that is not a Window does nothing.
        /// </summary>
        private static void SwitchWindowState(List<object> parameters)
        {
            if (parameters.Count != 0)
            {
                Window win = parameters[0] as Window;
                if (win != null)
                {
                    if (win.WindowState == WindowState.Maximized)
                    {
                        win.WindowState = WindowState.Normal;
                    }
                    else if (win.WindowState == WindowState.Normal)
                    {
                        win.WindowState = WindowState.Maximized;
                    }
                }
            }
        }

        /// <summary>
        /// The setting is read on every call, so a change to it takes effect at the next close.
        /// </summary>
        private static void CloseWindow(List<object> parameters)
        {
            bool isCloseMainWindowByLogin = (bool)AppConfigHelper.GetValue("IsCloseMainWindowByLogin", typeof(bool));
            if (isCloseMainWindowByLogin)
            {
                if (parameters.Count != 0)
                {
                    Window win = parameters[0] as Window;
                    if (win != null)
                    {
                        // Only a login view model gets its Closing call before the window closes;
                        // a window with any other data context is closed directly.
                        SimplyLoginViewModel viewModel = win.DataContext as SimplyLoginViewModel;
                        if (viewModel != null)
                            viewModel.Closing();
                        win.Close();
                    }
                }
            }
            else
            {
                if (parameters.Count != 0)
                {
                    Window win = parameters[0] as Window;
                    if (win != null)
                    {
                        // A second item must be a boxed bool, and the window's DataContext must
                        // then be a MainViewModel. The flag is stored on it before Close, so it is
                        // already set when the window shuts down.
                        if (parameters.Count == 2)
                        {
                            bool isOpenMainWindow = (bool)parameters[1];
                            MainViewModel viewModel = win.DataContext as MainViewModel;
                            viewModel.IsOpenMainWindow = isOpenMainWindow;
                        }
                        
                        win.Close();
                    }
                }
            }
        }

        private static void MinimizeWindow(List<object> parameters)
        {
            if (parameters.Count != 0)
            {
                Window win = parameters[0] as Window;
                if (win != null)
                {
                    win.WindowState = WindowState.Minimized;
                }
            }
        }

        /// <summary>
        /// Needs at least two items, the Window and the mouse event args, because both indexes are
        /// read without a count check.
        /// </summary>
        private static void MouseLeftButtonDownOnTitleBar(List<object> parameters)
        {
            Window win = parameters[0] as Window;
            MouseButtonEventArgs arg = parameters[1] as MouseButtonEventArgs;
            if (arg != null && win != null)
            {
                // A single click drags the window and a double click toggles maximize through
                // SwitchWindowState with the same list; higher click counts do nothing. DragMove
                // works only while the left button is held, so this must run from a
                // left-button-down event.
                if (arg.ClickCount == 1)
                {
                    win.DragMove();
                }
                else if (arg.ClickCount == 2)
                {
                    SwitchWindowState(parameters);
                }
            }
        }

        private static void LockWindow(List<object> parameters)
        {
            if (parameters.Count != 0)
            {
                Window win = parameters[0] as Window;
            }
        }

        private static void OpenMenu()
        {
        }
    }
}
