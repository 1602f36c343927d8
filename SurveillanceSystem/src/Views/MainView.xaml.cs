/*
 * Sets up the main window: the constructor builds the XAML and hands the window, its play frame
 * and the login window to a MainViewModel that becomes the data context, then paints a stretched
 * background image. Two mouse handlers show an about box and pass title-bar presses to a shared
 * command. A TreeView extension expands nested items recursively.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.Views
{
    public partial class MainView : ViewBase
    {
        MainViewModel mvm;
        /// <summary>
        /// Initializes a new instance of the MainView class.
        /// </summary>
        public MainView(User user,Window myLoginView)
        {
            try
            {
                // Any exception from the console setup is swallowed, so the window still opens if
                // that call fails.
                TaldarenSdkFunction.createConsole();
            }
            catch (Exception)
            {
                
            }
            // Must run before the view model is built, because mainPlayFrame is only assigned once
            // the XAML has been loaded.
            InitializeComponent();
            mvm = new MainViewModel(user, this, this.mainPlayFrame, myLoginView);

            this.DataContext = mvm;

            ImageBrush ib = new ImageBrush();
            ib.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Images/DarkBk.png"));
            ib.Stretch = Stretch.Fill;
            this.Background = ib;
        }

        private void StackPanel_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageBox.Show("SurveillanceSystem: \n"+mvm.Application_Version+"\n(C) Copyright 2012. " +
                            "All rights reserved", "About SurveillanceSystem:",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk,
                            MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// The title bar command takes the window first and the mouse arguments second, so the
        /// list is built here rather than through CommandBehavior, which puts the event args first.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            List<object> parameters = new List<object>();
            // The order matters: the command expects the window at index 0 and the mouse arguments
            // at index 1.
            parameters.Add(this);
            parameters.Add(e);
            ViewBaseModel.MouseLeftButtonDownOnTitleBarCommand.Execute(parameters);
        }
    }

    public static class ExtensionMethods
    {
        // Expands all nodes in a TreeView:
        public static void ExpandAll(this System.Windows.Controls.TreeView treeView)
        {
            ExpandInternal(treeView);
        }

        private static void ExpandInternal(ItemsControl targetItemContainer)
        {
            if (targetItemContainer == null)
            {
                return;
            }

            // This guard also covers the recursive calls, where each TreeViewItem is passed in as
            // the container.
            if (targetItemContainer.Items == null)
            {
                return;
            }

            for (int i = 0; i < targetItemContainer.Items.Count; i++)
            {
                // Only children that are TreeViewItem instances are visited; in a data-bound tree
                // Items holds data objects, so the cast gives null and nothing is expanded.
                TreeViewItem item = targetItemContainer.Items[i] as TreeViewItem;
                // Leaf items are left alone, and each expanded item is walked in turn, so every
                // level of nested TreeViewItems opens.
                if (item != null && item.HasItems)
                {
                    item.IsExpanded = true;
                    ExpandInternal(item);
                }

            }
        }
    }
}
