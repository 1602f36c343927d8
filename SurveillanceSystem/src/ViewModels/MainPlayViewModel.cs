/*
 * Builds a fixed pool of play frames once, then lays out a subset of them in the main play frame's
 * grid, one method per layout style, some merging cells into larger frames. Each layout method
 * resets the frames now in the grid, rebuilds its rows and columns, and places pool frames in
 * row-major order while skipping cells that a larger frame covers. It copies each position and
 * span into the frame's PlayViewModel and sets the style type last; that setter records the frame
 * count. Selecting a frame recolors all borders and forwards the choice to the parent grid's view
 * model. Another command shows or hides window parts tracked by the main view model.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Views;
using System.Collections.Generic;
using SurveillanceSystem.Types;
using System.Windows;
using System.Windows.Media;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// ViewModel of main play frame
    /// </summary>
    public class MainPlayViewModel : ViewModelBase
    {

        #region members
        // main play frame grid
        private Grid mainGrid;

        // views of main paly frame style
        private MainPlayFrame mainPlayFrame;

        // current colorPaln
        private ApplicationColorPlan currColorPlan;

        // selecetd play frame option
        private PlayFrame selectedPlayFrame;

        // current style play frame option
        private List<PlayFrame> playFrames;

        // current main playframe style type
        private MainPlayFrameStyleType mainPlayFrameStyleType;
        
        // max row number of play frames of main playframe
        private int maxRowNumber;

        // max column number of play frames of main playframe
        private int maxColumnNumber;

        // current style play frames number
        public int CurrentStyleFrameNumber;

        // command of  menu option
        private ICommand changeStyleToACommand;
        /// <summary>
        /// Each of these cached commands, like the one above, is created on the first read of its
        /// property and runs the matching ChangeStyleTo method; ChangeStyleToB, ChangeStyleToE and
        /// ChangeStyleToH are public, while the other layout methods are reachable from outside
        /// only through their commands.
        /// </summary>
        private ICommand changeStyleToBCommand;
        private ICommand changeStyleToCCommand;
        private ICommand changeStyleToDCommand;
        private ICommand changeStyleToECommand;
        private ICommand changeStyleToFCommand;
        private ICommand changeStyleToGCommand;
        private ICommand changeStyleToHCommand;
        private ICommand changeStyleToICommand;
        private ICommand changeStyleToJCommand;
        private ICommand changeStyleToKCommand;
        private ICommand changeStyleToLCommand;
        private ICommand changeStyleToMCommand;

        // command of main play frame
        private ICommand mainPlayFrameFullScreenCommand;

        #endregion

        #region Properties

        /// <summary>
        /// main play frame grid
        /// </summary>
        public Grid MainGrid
        {
            // Holds the Grid taken from the main play frame's Content; the constructor and every
            // layout method dereference it, so that content has to be a Grid.
            get { return mainGrid; }
            // The layout methods read this property at each call, so a grid assigned here is the
            // one the next layout clears and refills.
            set { mainGrid = value; }
        }

        /// <summary>
        /// main playframe
        /// </summary>
        public MainPlayFrame MainPlayFrame
        {
            // The main play frame is the start of the upward visual tree walk in the full screen
            // handler, and its Parent grid supplies the DataContext read when a frame is selected.
            get { return mainPlayFrame; }
            set { mainPlayFrame = value; }
        }

        /// <summary>
        /// current colorPlan
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            // Assigned only by the selection setter in this class, which builds a new plan each
            // time it finds a MainViewModel.
            get { return currColorPlan; }
            set 
            { 
                currColorPlan = value;
                // Raises the change so bindings on the color plan refresh.
                OnPropertyChanged("CurrColorPlan");
            }
        }

        /// <summary>
        /// selected play frame option
        /// </summary>
        public PlayFrame SelectedPlayFrame
        {
            get { return selectedPlayFrame; }
            set 
            { 
                // The field is stored first because the lines below read the new frame back
                // through the SelectedPlayFrame property; the value must not be null, since its
                // border is dereferenced at once.
                selectedPlayFrame = value;
                // set border color of selected playframe as light green;
                SelectedPlayFrame.border.BorderThickness = new Thickness(2);
                // LightGreen remains only when no MainViewModel is found further down; otherwise
                // the color plan's selection color replaces it.
                selectedPlayFrame.border.BorderBrush = new SolidColorBrush(Colors.LightGreen);
                // other color gray
                foreach (PlayFrame pf in PlayFrames)
                {
                    // Reference comparison: every other frame in the pool turns gray, including
                    // the collapsed ones outside the current layout, so only the selected frame
                    // keeps a selection color.
                    if (pf !=selectedPlayFrame)
                    {
                        pf.border.BorderBrush = new SolidColorBrush(Colors.Gray);
                    }

                }
                // Parent is the logical parent of the main play frame; when that parent is not a
                // Grid the cast gives null and only the border colors change.
                Grid p = MainPlayFrame.Parent as Grid;
                if (p != null)
		        {
                    // change the selected playframe context
                    VideoManagerViewModel vmv = p.DataContext as VideoManagerViewModel;

                    // Only a VideoManagerViewModel context gets the index; IndexOf gives the
                    // frame's position in the pool, for example 5 for the sixth frame built, or -1
                    // if the value is not in PlayFrames.
                    if (vmv != null)
                    {
                        vmv.SelectedPlayFrameIndex = PlayFrames.IndexOf(selectedPlayFrame);
                    }

                    // change the main play content
                    MainViewModel mv = p.DataContext as MainViewModel;
                    // Runs only when the parent grid's DataContext is a MainViewModel; the color
                    // plan is built from the logged-in user's FaceStyleNo cast to int.
                    if (mv != null)
                    {
                        //set colorPlan
                        CurrColorPlan = new ApplicationColorPlan((int)mv.LoginUser.FaceStyleNo);
                        // set border color of selected play frame;
                        SelectedPlayFrame.border.BorderThickness = new Thickness(2);
                        // The plan's selection border color overrides the LightGreen set above,
                        // and the thickness of 2 is applied again.
                        selectedPlayFrame.border.BorderBrush = new SolidColorBrush(CurrColorPlan.SelectPlayFrameBorderColor);
                        // Hands the same frame to the main view model so both view models agree on
                        // the selection.
                        mv.SelectedPlayFrame = SelectedPlayFrame;
                    }
                }

                // Raised after the borders and the parent view models are updated, so listeners
                // see the finished selection.
                OnPropertyChanged("SelectedPlayFrame");
            }
        }

        /// <summary>
        /// all of play frames
        /// </summary>
        public List<PlayFrame> PlayFrames
        {
            // One list of all frames built in the constructor, in creation order; each frame's
            // PlayViewModel holds a reference to this same list, and the layout methods pick
            // frames from it by index.
            get { return playFrames; }
            // Assigning a new list here does not change the list each PlayViewModel already
            // references, and the layout methods index this list up to the number of frames a
            // layout needs, which is 64 for style M.
            set { playFrames = value; }
        }

        /// <summary>
        /// main playframe style type
        /// </summary>
        public MainPlayFrameStyleType MainPlayFrameStyleType
        {
            // Plain read of the last style set; it is None only until the constructor's call to
            // ChangeStyleToB.
            get { return mainPlayFrameStyleType; }
            set 
            { 
                mainPlayFrameStyleType = value;
                // Every style except None is set at the end of its layout, once the layout's frames
                // are in the main grid, so the grid's child count is the style's frame count. None
                // leaves the previous count in place.
                if (mainPlayFrameStyleType != MainPlayFrameStyleType.None)
                {
                    CurrentStyleFrameNumber = MainGrid.Children.Count;
                }
            }
        }

        /// <summary>
        /// max row number of play frames of main playframe
        /// </summary>
        public int MaxRowNumber
        {
            // Together with MaxColumnNumber this fixes the pool size built in the constructor, 8 x
            // 8 = 64 frames, and the index bound each layout method checks before taking a frame.
            get { return maxRowNumber; }
            set { maxRowNumber = value; }
        }

        /// <summary>
        /// max column number of play frames of main playframe
        /// </summary>
        public int MaxColumnNumber
        {
            // Read by the constructor's inner loop and by each layout's bound MaxRowNumber *
            // MaxColumnNumber; setting the pair to 2 and 2 after construction makes the bound 4,
            // so style F would then place only four frames and leave the rest of its cells empty.
            get { return maxColumnNumber; }
            set { maxColumnNumber = value; }
        }

        /// <summary>
        /// command of menu option
        /// </summary>
        public ICommand ChangeStyleToACommand
        {
            // Created lazily on the first read and cached in the field, so every binding that
            // reads the property gets the same command instance.
            get
            {
                if (changeStyleToACommand == null)
                {
                    changeStyleToACommand = new DelegateCommand(ChangeStyleToA);
                }
                return changeStyleToACommand;
            }
        }
        public ICommand ChangeStyleToBCommand
        {
            // Same lazy pattern; runs ChangeStyleToB, the 2 x 2 layout the constructor applies.
            get
            {
                if (changeStyleToBCommand == null)
                {
                    changeStyleToBCommand = new DelegateCommand(ChangeStyleToB);
                }
                return changeStyleToBCommand;
            }
        }
        public ICommand ChangeStyleToCCommand
        {
            // Same lazy pattern; runs ChangeStyleToC, the six-frame layout with one 2 x 2 frame at
            // top left.
            get
            {
                if (changeStyleToCCommand == null)
                {
                    changeStyleToCCommand = new DelegateCommand(ChangeStyleToC);
                }
                return changeStyleToCCommand;
            }
        }
        public ICommand ChangeStyleToDCommand
        {
            // Same lazy pattern; runs ChangeStyleToD, the seven-frame layout with three 2 x 2
            // frames.
            get
            {
                if (changeStyleToDCommand == null)
                {
                    changeStyleToDCommand = new DelegateCommand(ChangeStyleToD);
                }
                return changeStyleToDCommand;
            }
        }
        public ICommand ChangeStyleToECommand
        {
            // Same lazy pattern; runs ChangeStyleToE, the eight-frame layout with one 3 x 3 frame.
            get
            {
                if (changeStyleToECommand == null)
                {
                    changeStyleToECommand = new DelegateCommand(ChangeStyleToE);
                }
                return changeStyleToECommand;
            }
        }
        public ICommand ChangeStyleToFCommand
        {
            // Same lazy pattern; runs ChangeStyleToF, a plain 3 x 3 grid of nine frames.
            get
            {
                if (changeStyleToFCommand == null)
                {
                    changeStyleToFCommand = new DelegateCommand(ChangeStyleToF);
                }
                return changeStyleToFCommand;
            }
        }
        public ICommand ChangeStyleToGCommand
        {
            // Same lazy pattern; runs ChangeStyleToG, thirteen frames around a 2 x 2 frame at row
            // 1, column 1.
            get
            {
                if (changeStyleToGCommand == null)
                {
                    changeStyleToGCommand = new DelegateCommand(ChangeStyleToG);
                }
                return changeStyleToGCommand;
            }
        }
        public ICommand ChangeStyleToHCommand
        {
            // Same lazy pattern; runs ChangeStyleToH, a plain 4 x 4 grid of sixteen frames.
            get
            {
                if (changeStyleToHCommand == null)
                {
                    changeStyleToHCommand = new DelegateCommand(ChangeStyleToH);
                }
                return changeStyleToHCommand;
            }
        }
        public ICommand ChangeStyleToICommand
        {
            // Same lazy pattern; runs ChangeStyleToI, twenty frames with two 3 x 3 frames across
            // the top.
            get
            {
                if (changeStyleToICommand == null)
                {
                    changeStyleToICommand = new DelegateCommand(ChangeStyleToI);
                }
                return changeStyleToICommand;
            }
        }
        public ICommand ChangeStyleToJCommand
        {
            // Same lazy pattern; runs ChangeStyleToJ, a plain 5 x 5 grid of 25 frames.
            get
            {
                if (changeStyleToJCommand == null)
                {
                    changeStyleToJCommand = new DelegateCommand(ChangeStyleToJ);
                }
                return changeStyleToJCommand;
            }
        }
        public ICommand ChangeStyleToKCommand
        {
            // Same lazy pattern; runs ChangeStyleToK, a plain 6 x 6 grid of 36 frames.
            get
            {
                if (changeStyleToKCommand == null)
                {
                    changeStyleToKCommand = new DelegateCommand(ChangeStyleToK);
                }
                return changeStyleToKCommand;
            }
        }
        public ICommand ChangeStyleToLCommand
        {
            // Same lazy pattern; runs ChangeStyleToL, a plain 7 x 7 grid of 49 frames.
            get
            {
                if (changeStyleToLCommand == null)
                {
                    changeStyleToLCommand = new DelegateCommand(ChangeStyleToL);
                }
                return changeStyleToLCommand;
            }
        }
        public ICommand ChangeStyleToMCommand
        {
            // Same lazy pattern; runs ChangeStyleToM, the 8 x 8 grid that shows the whole pool.
            get
            {
                if (changeStyleToMCommand == null)
                {
                    changeStyleToMCommand = new DelegateCommand(ChangeStyleToM);
                }
                return changeStyleToMCommand;
            }
        }

        /// <summary>
        /// COMMAND of main play frame full screen
        /// </summary>
        public ICommand MainPlayFrameFullScreenCommand
        {
            // Built on the first read and cached; its handler takes a List<object> in which item 1
            // must be the key event arguments, while a null list selects the toggle path instead
            // of the key path.
            get
            {
                if (mainPlayFrameFullScreenCommand == null)
                {
                    mainPlayFrameFullScreenCommand = new DelegateCommand<List<object>>(MainPlayFrameFullScreen);
                }
                return mainPlayFrameFullScreenCommand;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mainPlayFrame">main playframe</param>
        public MainPlayViewModel(MainPlayFrame mainPlayFrame)
        {
            // Both maxima are set before the loops below, which build MaxRowNumber *
            // MaxColumnNumber frames, 64 with these values.
            MaxRowNumber = 8;
            MaxColumnNumber = 8;
            // The list exists before the loops so that each new frame's PlayViewModel can be
            // handed this same instance.
            PlayFrames = new List<PlayFrame>();
            MainPlayFrame = mainPlayFrame;
            // Later code dereferences MainGrid without a check, so the main play frame's Content
            // has to be a Grid here.
            MainGrid = mainPlayFrame.Content as Grid;
            // maxrownumber
            for (int i = 0; i < MaxRowNumber; i++)
            {
                // max columnnumber
                for (int j = 0; j < MaxColumnNumber; j++)
                {
                    // create play frame
                    PlayFrame pf = new PlayFrame();
                    // set play frame's data context
                    PlayViewModel dc = pf.DataContext as PlayViewModel;
                    // set play frame's playframes property
                    dc.PlayFrames = PlayFrames;
                    // set visibility
                    pf.Visibility = Visibility.Collapsed;
                    // add play frame to playframes
                    PlayFrames.Add(pf);     
                }
            }
            // seelct the first playframe
            SelectedPlayFrame = PlayFrames[0];
            // None leaves CurrentStyleFrameNumber at its default of 0; ChangeStyleToB, called
            // next, sets style B and the count 4.
            MainPlayFrameStyleType = MainPlayFrameStyleType.None;
            // The first visible layout is the 2 x 2 grid, which places PlayFrames[0] to
            // PlayFrames[3], so the frame selected above sits at row 0, column 0.
            ChangeStyleToB();
        }
        #endregion

        #region Command Method
        /// <summary>
        /// Do playFrame full screen
        /// </summary>
        /// <param name="parameters">eventargs object</param>
        private void MainPlayFrameFullScreen(List<object> parameters)
        {
            // Key path: a non-null list must hold at least two items with key event arguments at
            // index 1, and only the Escape key has an effect there.
            KeyEventArgs ke = null;
            if (parameters != null)
            {
                // Item 1 must be a KeyEventArgs, since its Key is read on the next line.
                ke = parameters[1] as KeyEventArgs;
                // Escape only restores: if the other parts are already visible nothing changes,
                // and this path never hides anything.
                if (ke.Key == Key.Escape)
                {
                    //get mainview
                    MainView mev = null;
                    // The walk up the visual tree ends at a MainView ancestor; a frame in another
                    // window has none, and Escape does nothing there.
                    DependencyObject parent = VisualTreeHelper.GetParent(MainPlayFrame);
                    while (mev == null)
                    {
                        if (parent == null)
                        {
                            return;
                        }
                        // Each step tests the current ancestor and then moves one level up, so the
                        // loop stops at the first MainView found above the main play frame.
                        mev = parent as MainView;
                        parent = VisualTreeHelper.GetParent(parent);
                    }
                    if (mev != null)
                    {
                        // get mainviewmodel
                        MainViewModel mvm = mev.DataContext as MainViewModel;
                        // The MainView's DataContext must be a MainViewModel, as its
                        // OtherVisibility is read directly; Collapsed is the hidden state, and
                        // both the view model's parts and the window's title bar are shown again.
                        if (mvm.OtherVisibility == Visibility.Collapsed)
                        {
                            mvm.OtherVisibility = Visibility.Visible;
                            mev.IsTitleBarVisibility = Visibility.Visible;
                        }
                    }

                }
            }
            //鼠标双击专业显示
            else
            {
                //get mainview
                MainView mev = null;
                // Toggle path for a null parameter: the same upward walk, returning without any
                // change when no MainView ancestor exists.
                DependencyObject parent = VisualTreeHelper.GetParent(MainPlayFrame);
                while (mev == null)
                {
                    if (parent == null)
                    {
                        return;
                    }
                    mev = parent as MainView;
                    parent = VisualTreeHelper.GetParent(parent);
                }
                if (mev != null)
                {
                    // get mainviewmodel
                    MainViewModel mvm = mev.DataContext as MainViewModel;
                    // Both flags are set to the same value, so after this path OtherVisibility and
                    // the title bar match: Collapsed becomes Visible, any other value becomes
                    // Collapsed.
                    if (mvm.OtherVisibility == Visibility.Collapsed)
                    {
                        mvm.OtherVisibility = Visibility.Visible;
                        mev.IsTitleBarVisibility = Visibility.Visible;
                        // Focus returns to the main play frame in both branches, and WPF routes
                        // later key events, such as the Escape handled above, from the focused
                        // element.
                        mainPlayFrame.Focus();                      
                    }
                    else
                    {
                        // A Hidden value also lands here and becomes Collapsed.
                        mvm.OtherVisibility = Visibility.Collapsed;
                        mev.IsTitleBarVisibility = Visibility.Collapsed;
                        mainPlayFrame.Focus();
                    }
                }

            }

        }

        /// <summary>
        /// change to style A
        /// </summary>
        private void ChangeStyleToA ()
        {
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Every grid child must be a PlayFrame, because foreach casts each element; each
                // frame leaving the layout is collapsed and has its IsSpan flag cleared before the
                // children are removed.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                // The flag is cleared on every outgoing frame, including the one placed again
                // below.
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // Column definitions are cleared and none are added, so the grid has one row and one
            // implicit column for the single frame.
            MainGrid.ColumnDefinitions.Clear();
            // add row
            MainGrid.RowDefinitions.Add(new RowDefinition());
            // only one option
            int index = 0;
            // get first option
            PlayFrame pf1 = PlayFrames[index];
            // get force data context
            PlayViewModel dc1 = pf1.DataContext as PlayViewModel;
            // set visibility
            pf1.Visibility = Visibility.Visible;
            // row
            Grid.SetRow(pf1, index);
            // Only the row is recorded here; the frame's column and span, both the Grid attached
            // values and the view model fields, keep whatever the previous layout gave them.
            dc1.RowInMainPlayFrame = index;
            // add playframe to main grid
            MainGrid.Children.Add(pf1);
            // Setting the style type also sets CurrentStyleFrameNumber to 1 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.A;
        }

        /// <summary>
        /// change to style B
        /// </summary>
        public void ChangeStyleToB()
        {
            //row number
            int r = 2;
            // column number
            int c = 2;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Collapsing the outgoing frames keeps every frame outside the new layout
                // Collapsed, the same state the constructor gives unused pool frames; this must
                // happen before Children.Clear, after which the old set is no longer reachable
                // from the grid.
                pf.Visibility = Visibility.Collapsed;
                // IsSpan is reset on each outgoing frame, including the ones placed again below.
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // With Children already cleared, the same PlayFrame objects can be added again, since
            // WPF will not add an element that still has a visual parent; the definitions are then
            // rebuilt from scratch for an r x c grid.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Each view model field mirrors the attached Grid value set just before
                        // it, so the frame's PlayViewModel holds its own row, column and spans.
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are set to 1 explicitly because a frame reused from a layout with
                        // a 2 x 2 or 3 x 3 frame would otherwise keep its larger span.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Style B places PlayFrames[0] to PlayFrames[3] in row-major order, so the setter
            // records 4.
            MainPlayFrameStyleType = MainPlayFrameStyleType.B;
        }

        /// <summary>
        /// change to style C
        /// </summary>
        private void ChangeStyleToC()
        {
            //row number
            int r = 3;
            // column number
            int c = 3;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Same reset as the other layouts: collapse and clear IsSpan on the outgoing
                // frames, then clear the children and both definition lists.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A 3 x 3 grid is rebuilt; its nine cells hold six frames once the merged corner is
            // placed.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // 0,1
                        if (!(i == 0 && j == 1))
                        {
                            // 1,1
                            if (!(i == 1 && j == 1))
                            {
                                // 1,0
                                if (!(i == 1 && j == 0))
                                {
                                    // get option
                                    PlayFrame pf = PlayFrames[index];
                                    // get force data context
                                    PlayViewModel dc = pf.DataContext as PlayViewModel;
                                    // set visibility
                                    pf.Visibility = Visibility.Visible;
                                    // row
                                    Grid.SetRow(pf, i);
                                    // Cells (0,1), (1,0) and (1,1) are skipped because the frame
                                    // at (0,0) covers them, and index rises only when a frame is
                                    // placed, so the order is (0,0)=0, (0,2)=1, (1,2)=2, (2,0)=3,
                                    // (2,1)=4, (2,2)=5.
                                    dc.RowInMainPlayFrame = i;
                                    // column
                                    Grid.SetColumn(pf, j);
                                    dc.ColumnInMainPlayFrame = j;
                                    // set span
                                    if (i == 0 && j == 0)
                                    {
                                        // Only the top-left frame, PlayFrames[0], spans two rows
                                        // and two columns, filling its own cell and the three
                                        // skipped ones.
                                        Grid.SetRowSpan(pf, 2);
                                        dc.RowSpanInMainPlayFrame = 2;
                                        Grid.SetColumnSpan(pf, 2);
                                        dc.ColumnSpanInMainPlayFrame = 2;
                                    }
                                    else
                                    {
                                        // All other frames take one cell, which also resets any
                                        // larger span left from a previous layout.
                                        Grid.SetRowSpan(pf, 1);
                                        dc.RowSpanInMainPlayFrame = 1;
                                        Grid.SetColumnSpan(pf, 1);
                                        dc.ColumnSpanInMainPlayFrame = 1;
                                    }
                                    // add playframe to main grid
                                    MainGrid.Children.Add(pf);
                                    // index incremat
                                    index += 1;
                                }
                            }
                        }
                    }
                }
            }
            // Setting the style type also sets CurrentStyleFrameNumber to 6 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.C;
        }

        /// <summary>
        /// change to style D
        /// </summary>
        private void ChangeStyleToD()
        {
            //row number
            int r = 4;
            // column number
            int c = 4;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A 4 x 4 grid is rebuilt for three 2 x 2 frames and four single frames in the lower
            // right quarter.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // The nine skipped cells are exactly those covered by the 2 x 2 frames
                        // anchored at (0,0), (0,2) and (2,0); removing one of these tests would
                        // place an extra frame in a cell a spanning frame already covers.
                        if (!(i == 0 && j == 1))
                        {
                            if (!(i == 0 && j == 3))
                            {
                                if (!(i == 1 && j == 1))
                                {
                                    if (!(i == 1 && j == 3))
                                    {
                                        if (!(i == 1 && j == 0))
                                        {
                                            if (!(i == 1 && j == 2))
                                            {
                                                if (!(i == 2 && j == 1))
                                                {
                                                    if (!(i  == 3 && j == 0))
                                                    {
                                                        if (!(i == 3 && j == 1))
                                                        {
                                                            // get option
                                                            PlayFrame pf = PlayFrames[index];
                                                            // get force data context
                                                            PlayViewModel dc = pf.DataContext as PlayViewModel;
                                                            // set visibility
                                                            pf.Visibility = Visibility.Visible;
                                                            // row
                                                            Grid.SetRow(pf, i);
                                                            // Placement order: (0,0)=0, (0,2)=1, (2,0)=2,
                                                            // (2,2)=3, (2,3)=4, (3,2)=5, (3,3)=6, seven frames
                                                            // in all.
                                                            dc.RowInMainPlayFrame = i;
                                                            // column
                                                            Grid.SetColumn(pf, j);
                                                            dc.ColumnInMainPlayFrame = j;
                                                            // set span
                                                            if ((i==0 && j ==0 ) || (i == 0 && j == 2) || (i == 2 && j == 0))
                                                            {
                                                                // The span test lists the same three anchors whose
                                                                // covered cells are skipped above, so the two sets
                                                                // of conditions have to change together.
                                                                Grid.SetRowSpan(pf, 2);
                                                                dc.RowSpanInMainPlayFrame = 2;
                                                                Grid.SetColumnSpan(pf, 2);
                                                                dc.ColumnSpanInMainPlayFrame = 2;
                                                            }
                                                            else
                                                            {
                                                                // The four frames in the lower right quarter take
                                                                // one cell each.
                                                                Grid.SetRowSpan(pf, 1);
                                                                dc.RowSpanInMainPlayFrame = 1;
                                                                Grid.SetColumnSpan(pf, 1);
                                                                dc.ColumnSpanInMainPlayFrame = 1;
                                                            }
                                                            // add playframe to main grid
                                                            MainGrid.Children.Add(pf);
                                                            // index incremat
                                                            index += 1;
                                                        }
                                                    }
                                                }
                                            }
                                        }


                                    }
                                }

                            }
                        }
                      
                    }
                }
            }
            // Setting the style type also sets CurrentStyleFrameNumber to 7 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.D;
        }

        /// <summary>
        /// change to style E
        /// </summary>
        public void ChangeStyleToE()
        {
            //row number
            int r = 4;
            // column number
            int c = 4;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A 4 x 4 grid is rebuilt for one 3 x 3 frame at top left and seven single frames
            // along the right column and bottom row.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // The eight skipped cells are rows 0 to 2, columns 0 to 2, except (0,0)
                        // itself, all of them covered by the 3 x 3 frame.
                        if (!(i == 0 && j == 1))
                        {
                            if (!(i == 0 && j == 2))
                            {
                                if (!(i == 1 && j == 0))
                                {
                                    if (!(i == 1 && j == 1))
                                    {
                                        if (!(i == 1 && j == 2))
                                        {
                                            if (!(i == 2 && j == 0))
                                            {
                                                if (!(i == 2 && j == 1))
                                                {
                                                    if (!(i == 2 && j == 2))
                                                    {
                                                        // get option
                                                        PlayFrame pf = PlayFrames[index];
                                                        // get force data context
                                                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                                                        // set visibility
                                                        pf.Visibility = Visibility.Visible;
                                                        // row
                                                        Grid.SetRow(pf, i);
                                                        // Order: PlayFrames[0] at (0,0), then (0,3), (1,3),
                                                        // (2,3) as frames 1 to 3, and the bottom row (3,0)
                                                        // to (3,3) as frames 4 to 7.
                                                        dc.RowInMainPlayFrame = i;
                                                        // column
                                                        Grid.SetColumn(pf, j);
                                                        dc.ColumnInMainPlayFrame = j;
                                                        // set span
                                                        if (i == 0 && j == 0)
                                                        {
                                                            // PlayFrames[0] spans three rows and three columns,
                                                            // filling the block whose other eight cells were
                                                            // skipped.
                                                            Grid.SetRowSpan(pf, 3);
                                                            dc.RowSpanInMainPlayFrame = 3;
                                                            Grid.SetColumnSpan(pf, 3);
                                                            dc.ColumnSpanInMainPlayFrame = 3;
                                                        }
                                                        else
                                                        {
                                                            // The seven frames on the right column and bottom
                                                            // row take one cell each.
                                                            Grid.SetRowSpan(pf, 1);
                                                            dc.RowSpanInMainPlayFrame = 1;
                                                            Grid.SetColumnSpan(pf, 1);
                                                            dc.ColumnSpanInMainPlayFrame = 1;
                                                        }
                                                        // add playframe to main grid
                                                        MainGrid.Children.Add(pf);
                                                        // index incremat
                                                        index += 1;
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }
                            }

                        }

                    }
                }
            }
            // Setting the style type also sets CurrentStyleFrameNumber to 8 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.E;
        }

        /// <summary>
        /// change to style F
        /// </summary>
        private void ChangeStyleToF()
        {
            //row number
            int r = 3;
            // column number
            int c = 3;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A plain 3 x 3 grid with no merged cells and no skip tests.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Frames go in row-major order, so the frame at row i, column j is
                        // PlayFrames[i * 3 + j], for example row 2, column 1 is PlayFrames[7].
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Nine frames, PlayFrames[0] to PlayFrames[8], so the setter records 9.
            MainPlayFrameStyleType = MainPlayFrameStyleType.F;
        }

        /// <summary>
        /// change to style G
        /// </summary>
        private void ChangeStyleToG()
        {
            //row number
            int r = 4;
            // column number
            int c = 4;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A 4 x 4 grid is rebuilt for a 2 x 2 frame in the middle ringed by twelve single
            // frames.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {                            
                        // The three skipped cells (1,2), (2,1) and (2,2) lie under the 2 x 2 frame
                        // anchored at (1,1); the anchor cell itself is kept.
                        if (!(i == 1 && j == 2))
                        {
                            if (!(i == 2 && j == 1))
                            {
                                if (!(i == 2 && j == 2))
                                {
                                    // get option
                                    PlayFrame pf = PlayFrames[index];
                                    // get force data context
                                    PlayViewModel dc = pf.DataContext as PlayViewModel;
                                    // set visibility
                                    pf.Visibility = Visibility.Visible;
                                    // row
                                    Grid.SetRow(pf, i);
                                    // Row-major order gives row 0 as frames 0 to 3, then (1,0)=4,
                                    // (1,1)=5, (1,3)=6, (2,0)=7, (2,3)=8, and row 3 as frames 9 to
                                    // 12, so the large frame is PlayFrames[5], not PlayFrames[0].
                                    dc.RowInMainPlayFrame = i;
                                    // column
                                    Grid.SetColumn(pf, j);
                                    dc.ColumnInMainPlayFrame = j;
                                    // set span
                                    if (i == 1 && j == 1)
                                    {
                                        // Only the anchor at (1,1) spans two rows and two columns.
                                        Grid.SetRowSpan(pf, 2);
                                        dc.RowSpanInMainPlayFrame = 2;
                                        Grid.SetColumnSpan(pf, 2);
                                        dc.ColumnSpanInMainPlayFrame = 2;
                                    }
                                    else
                                    {
                                        // The twelve frames around the middle take one cell each.
                                        Grid.SetRowSpan(pf, 1);
                                        dc.RowSpanInMainPlayFrame = 1;
                                        Grid.SetColumnSpan(pf, 1);
                                        dc.ColumnSpanInMainPlayFrame = 1;
                                    }
                                    // add playframe to main grid
                                    MainGrid.Children.Add(pf);
                                    // index incremat
                                    index += 1;
                                }
                            }
                        }
                    }
                }
            }
            // Setting the style type also sets CurrentStyleFrameNumber to 13 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.G;
        }

        /// <summary>
        /// change to style H
        /// </summary>
        public void ChangeStyleToH()
        {
            //row number
            int r = 4;
            // column number
            int c = 4;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A plain 4 x 4 grid with no merged cells and no skip tests.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Frames go in row-major order, so row i, column j holds PlayFrames[i * 4
                        // + j], for example row 3, column 3 holds PlayFrames[15].
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Sixteen frames, PlayFrames[0] to PlayFrames[15], so the setter records 16.
            MainPlayFrameStyleType = MainPlayFrameStyleType.H;
        }

        /// <summary>
        /// change to style I
        /// </summary>
        private void ChangeStyleToI()
        {
            //row number
            int r = 6;
            // column number
            int c = 6;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A 6 x 6 grid is rebuilt for two 3 x 3 frames side by side across the top three rows
            // and eighteen single frames below.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // Sixteen cells are skipped: every cell of rows 0 to 2 except the anchors
                        // (0,0) and (0,3), each of which covers a 3 x 3 block.
                        if (!(i == 0 && j == 1))
                        {
                            if (!(i == 0 && j == 2))
                            {
                                if (!(i == 0 && j == 4))
                                {
                                    if (!(i == 0 && j == 5))
                                    {
                                        if (!(i == 1 && j == 0))
                                        {
                                            if (!(i == 1 && j == 1))
                                            {
                                                if (!(i == 1 && j == 2))
                                                {
                                                    if (!(i == 1 && j == 3))
                                                    {
                                                        if (!(i == 1 && j == 4))
                                                        {
                                                            if (!(i == 1 && j == 5))
                                                            {
                                                                if (!(i == 2 && j == 0))
                                                                {
                                                                    if (!(i == 2 && j == 1))
                                                                    {
                                                                        if (!(i == 2 && j == 2))
                                                                        {
                                                                            if (!(i == 2 && j == 3))
                                                                            {
                                                                                if (!(i == 2 && j == 4))
                                                                                {
                                                                                    if (!(i == 2 && j == 5))
                                                                                    {
                                                                                        // get option
                                                                                        PlayFrame pf = PlayFrames[index];
                                                                                        // get force data context
                                                                                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                                                                                        // set visibility
                                                                                        pf.Visibility = Visibility.Visible;
                                                                                        // row
                                                                                        Grid.SetRow(pf, i);
                                                                                        // Order: (0,0)=0, (0,3)=1, then rows 3 to 5 left to
                                                                                        // right as frames 2 to 19, twenty in all.
                                                                                        dc.RowInMainPlayFrame = i;
                                                                                        // column
                                                                                        Grid.SetColumn(pf, j);
                                                                                        dc.ColumnInMainPlayFrame = j;
                                                                                        // set span
                                                                                        if ((i == 0 && j == 0) || (i == 0 && j == 3))
                                                                                        {
                                                                                            // Both anchors span three rows and three columns;
                                                                                            // their blocks cover columns 0 to 2 and 3 to 5, so
                                                                                            // they meet without overlap.
                                                                                            Grid.SetRowSpan(pf, 3);
                                                                                            dc.RowSpanInMainPlayFrame = 3;
                                                                                            Grid.SetColumnSpan(pf, 3);
                                                                                            dc.ColumnSpanInMainPlayFrame = 3;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // The eighteen frames in rows 3 to 5 take one cell
                                                                                            // each.
                                                                                            Grid.SetRowSpan(pf, 1);
                                                                                            dc.RowSpanInMainPlayFrame = 1;
                                                                                            Grid.SetColumnSpan(pf, 1);
                                                                                            dc.ColumnSpanInMainPlayFrame = 1;
                                                                                        }
                                                                                        // add playframe to main grid
                                                                                        MainGrid.Children.Add(pf);
                                                                                        // index incremat
                                                                                        index += 1;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                }


                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
            }
            // The setter records 20 for this layout.
            MainPlayFrameStyleType = MainPlayFrameStyleType.I;
        }

        /// <summary>
        /// change to style J
        /// </summary>
        private void ChangeStyleToJ()
        {
            //row number
            int r = 5;
            // column number
            int c = 5;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A plain 5 x 5 grid with no merged cells and no skip tests.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Row i, column j holds PlayFrames[i * 5 + j], for example row 4, column 4
                        // holds PlayFrames[24].
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Twenty-five frames, PlayFrames[0] to PlayFrames[24], so the setter records 25.
            MainPlayFrameStyleType = MainPlayFrameStyleType.J;
        }

        /// <summary>
        /// change to style K
        /// </summary>
        private void ChangeStyleToK()
        {
            //row number
            int r = 6;
            // column number
            int c = 6;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A plain 6 x 6 grid with no merged cells and no skip tests.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Row i, column j holds PlayFrames[i * 6 + j], for example row 5, column 5
                        // holds PlayFrames[35].
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Thirty-six frames, PlayFrames[0] to PlayFrames[35], so the setter records 36.
            MainPlayFrameStyleType = MainPlayFrameStyleType.K;
        }

        /// <summary>
        /// change to style L
        /// </summary>
        private void ChangeStyleToL()
        {
            //row number
            int r = 7;
            // column number
            int c = 7;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // A plain 7 x 7 grid with no merged cells and no skip tests.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // Row i, column j holds PlayFrames[i * 7 + j]; the last cell takes
                        // PlayFrames[48], leaving the last 15 pool frames collapsed and outside
                        // the grid.
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Style L is a plain 7 x 7 grid of 49 frames, and this sets CurrentStyleFrameNumber
            // to 49.
            MainPlayFrameStyleType = MainPlayFrameStyleType.L;
        }

        /// <summary>
        /// change to style M
        /// </summary>
        private void ChangeStyleToM()
        {
            //row number
            int r = 8;
            // column number
            int c = 8;
            // current option
            int index = 0;
            // set to no span
            foreach (PlayFrame pf in MainGrid.Children)
            {
                // Outgoing frames are collapsed and lose their IsSpan flag before the grid is
                // emptied.
                pf.Visibility = Visibility.Collapsed;
                PlayViewModel dc = pf.DataContext as PlayViewModel;
                dc.IsSpan = false;
            }
            // clear 
            MainGrid.Children.Clear();
            // clear
            MainGrid.RowDefinitions.Clear();
            // An 8 x 8 grid equals the pool size set in the constructor, so this layout shows
            // every frame built there.
            MainGrid.ColumnDefinitions.Clear();
            // row
            for (int i = 0; i < r; i++)
            {
                // add rows
                MainGrid.RowDefinitions.Add(new RowDefinition());
            }
            // column
            for (int j = 0; j < c; j++)
            {
                // add columns
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // row
            for (int i = 0; i < r; i++)
            {
                // column
                for (int j = 0; j < c; j++)
                {
                    // for security
                    if (index < MaxRowNumber * MaxColumnNumber)
                    {
                        // get option
                        PlayFrame pf = PlayFrames[index];
                        // get force data context
                        PlayViewModel dc = pf.DataContext as PlayViewModel;
                        // set visibility
                        pf.Visibility = Visibility.Visible;
                        // row
                        Grid.SetRow(pf, i);
                        // The index reaches 63 at the last cell, still below the bound of 64, so
                        // with the constructor's maxima no cell is skipped.
                        dc.RowInMainPlayFrame = i;
                        // column
                        Grid.SetColumn(pf, j);
                        dc.ColumnInMainPlayFrame = j;
                        // set on span
                        Grid.SetRowSpan(pf, 1);
                        // Spans are forced back to 1 in case the frame carried a larger span from
                        // an earlier layout.
                        dc.RowSpanInMainPlayFrame = 1;
                        Grid.SetColumnSpan(pf, 1);
                        dc.ColumnSpanInMainPlayFrame = 1;
                        // add playframe to main grid
                        MainGrid.Children.Add(pf);
                        // index incremat
                        index += 1;
                    }
                }
            }
            // Style M is a plain 8 x 8 grid, and this sets CurrentStyleFrameNumber to 64.
            MainPlayFrameStyleType = MainPlayFrameStyleType.M;
        }
        #endregion
    }
}
