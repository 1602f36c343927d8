/*
 * Holds one colour scheme for the main window: button styles for each window-count layout, the
 * full-screen and smooth-playback buttons, the default button, the rounded window and the tab
 * control, plus the selected-frame border and the tab header gradient colours. The constructor
 * picks every value from the plan number: plan 0 loads the resources whose keys end in _Blue, plan
 * 1 loads the same keys without the suffix. Each setter passes a name to OnPropertyChanged that is
 * spelled like its property, which is the name a binding listens for.
 */
namespace SurveillanceSystem.Models
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// 应用程序色彩方案
    /// </summary>
    public class ApplicationColorPlan : ModelBase
    {
        /// <summary>
        /// 获取或者设置实时画面按钮样式
        /// </summary>
        public Style WinRealTimeSmoothButtonStyle
        {
            get { return winRealTimeSmoothButtonStyle; }
            set { winRealTimeSmoothButtonStyle = value; OnPropertyChanged("WinRealTimeSmoothButtonStyle"); }
        }

        /// <summary>
        /// Plan 0 loads RealTimeSmoothButtonStyle_Blue, plan 1 RealTimeSmoothButtonStyle; it stays
        /// null for any other plan.
        /// </summary>
        private Style winRealTimeSmoothButtonStyle;

        /// <summary>
        /// 获取或者设置全屏按钮样式
        /// </summary>
        public Style WinFullStyle
        {
            get { return winfull; }
            // The notification uses the property name WinFullStyle, not the field name winfull.
            set { winfull = value; OnPropertyChanged("WinFullStyle"); }
        }

        /// <summary>
        /// Plan 0 loads FullScreenButtonStyle_Blue, plan 1 FullScreenButtonStyle.
        /// </summary>
        private Style winfull;

        /// <summary>
        /// 窗口按钮样式－1窗口（数字1）
        /// </summary>
        public Style WinBtn1Style
        {
            get { return winBtn1; }
            set { winBtn1 = value; OnPropertyChanged("WinBtn1Style"); }
        }

        /// <summary>
        /// For the one-window layout: plan 0 loads WindowButton1Style_Blue, plan 1
        /// WindowButton1Style.
        /// </summary>
        private Style winBtn1;

        /// <summary>
        /// 窗口按钮样式－4窗口
        /// </summary>
        public Style WinBtn4Style
        {
            get { return winBtn4; }
            set { winBtn4 = value; OnPropertyChanged("WinBtn4Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton4Style_Blue, plan 1 WindowButton4Style.
        /// </summary>
        private Style winBtn4;

        /// <summary>
        /// 窗口按钮样式－6窗口
        /// </summary>
        public Style WinBtn6Style
        {
            get { return winBtn6; }
            set { winBtn6 = value; OnPropertyChanged("WinBtn6Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton6Style_Blue, plan 1 WindowButton6Style.
        /// </summary>
        private Style winBtn6;

        /// <summary>
        /// 窗口按钮样式－7窗口
        /// </summary>
        public Style WinBtn7Style
        {
            get { return winBtn7; }
            set { winBtn7 = value; OnPropertyChanged("WinBtn7Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton7Style_Blue, plan 1 WindowButton7Style.
        /// </summary>
        private Style winBtn7;

        /// <summary>
        /// 窗口按钮样式－8窗口
        /// </summary>
        public Style WinBtn8Style
        {
            get { return winBtn8; }
            set { winBtn8 = value; OnPropertyChanged("WinBtn8Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton8Style_Blue, plan 1 WindowButton8Style.
        /// </summary>
        private Style winBtn8;

        /// <summary>
        /// 窗口按钮样式－9窗口
        /// </summary>
        public Style WinBtn9Style
        {
            get { return winBtn9; }
            set { winBtn9 = value; OnPropertyChanged("WinBtn9Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton9Style_Blue, plan 1 WindowButton9Style.
        /// </summary>
        private Style winBtn9;

        /// <summary>
        /// 窗口按钮样式－13窗口
        /// </summary>
        public Style WinBtn13Style
        {
            get { return winBtn13; }
            set { winBtn13 = value; OnPropertyChanged("WinBtn13Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton13Style_Blue, plan 1 WindowButton13Style.
        /// </summary>
        private Style winBtn13;

        /// <summary>
        /// 窗口按钮样式－16窗口
        /// </summary>
        public Style WinBtn16Style
        {
            get { return winBtn16; }
            set { winBtn16 = value; OnPropertyChanged("WinBtn16Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton16Style_Blue, plan 1 WindowButton16Style.
        /// </summary>
        private Style winBtn16;

        /// <summary>
        /// 窗口按钮样式－20窗口
        /// </summary>
        public Style WinBtn20Style
        {
            get { return winBtn20; }
            set { winBtn20 = value;OnPropertyChanged("WinBtn20Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton20Style_Blue, plan 1 WindowButton20Style.
        /// </summary>
        private Style winBtn20;

        /// <summary>
        /// 窗口按钮样式－25窗口
        /// </summary>
        public Style WinBtn25Style
        {
            get { return winBtn25; }
            set { winBtn25 = value; OnPropertyChanged("WinBtn25Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton25Style_Blue, plan 1 WindowButton25Style.
        /// </summary>
        private Style winBtn25;

        /// <summary>
        /// 窗口按钮样式－36窗口
        /// </summary>
        public Style WinBtn36Style
        {
            get { return winBtn36; }
            set { winBtn36 = value; OnPropertyChanged("WinBtn36Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton36Style_Blue, plan 1 WindowButton36Style.
        /// </summary>
        private Style winBtn36;

        /// <summary>
        /// 窗口按钮样式－49窗口
        /// </summary>
        public Style WinBtn49Style
        {
            get { return winBtn49; }
            set { winBtn49 = value; OnPropertyChanged("WinBtn49Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton49Style_Blue, plan 1 WindowButton49Style.
        /// </summary>
        private Style winBtn49;

        /// <summary>
        /// 窗口按钮样式－64窗口
        /// </summary>
        public Style WinBtn64Style
        {
            get { return winBtn64; }
            set { winBtn64 = value; OnPropertyChanged("WinBtn64Style"); }
        }

        /// <summary>
        /// Plan 0 loads WindowButton64Style_Blue, plan 1 WindowButton64Style.
        /// </summary>
        private Style winBtn64;

        /// <summary>
        /// 默认按钮样式（非窗口按钮）
        /// </summary>
        public Style DefBtnStyle
        {
            get { return defBtnStyle; }
            set { defBtnStyle = value; OnPropertyChanged("DefBtnStyle"); }
        }

        /// <summary>
        /// Plan 0 loads DefaultButtonStyle_Blue, plan 1 DefaultButtonStyle.
        /// </summary>
        private Style defBtnStyle;

        /// <summary>
        /// 选中窗口的边框颜色
        /// </summary>
        public Color SelectPlayFrameBorderColor 
        {
            get { return selectPlayFrameBorderColor; }
            set { selectPlayFrameBorderColor = value; OnPropertyChanged("SelectPlayFrameBorderColor"); }
        }

        /// <summary>
        /// Plan 0 uses LightGreen and plan 1 uses Yellow; for any other plan it stays
        /// default(Color), whose four channels are all zero, so it is fully transparent.
        /// </summary>
        private Color selectPlayFrameBorderColor;

        /// <summary>
        /// 选中Tab时头的渐变色开始颜色
        /// </summary>
        public Color SelectStartColor
        {
            get { return selectStartColor; }
            set { selectStartColor = value; OnPropertyChanged("SelectStartColor"); }
        }

        /// <summary>
        /// The gradient runs from this colour to SelectEndColor: Blue to SlateBlue in plan 0, Black
        /// to Yellow in plan 1.
        /// </summary>
        private Color selectStartColor;

        /// <summary>
        /// 选中Tab时头的渐变色结束颜色
        /// </summary>
        public Color SelectEndColor
        {
            get { return selectEndColor; }
            set { selectEndColor = value; OnPropertyChanged("SelectEndColor"); }
        }

        private Color selectEndColor;

        /// <summary>
        /// 圆角Window样式
        /// </summary>
        public Style SetRoundWindowStyle
        {
            // The property is named SetRoundWindowStyle, and its notification uses that name
            // rather than the field name roundWindowStyle.
            get { return roundWindowStyle; }
            set { roundWindowStyle = value; OnPropertyChanged("SetRoundWindowStyle"); }
        }

        /// <summary>
        /// Plan 0 loads RoundWindowStyle_Blue, plan 1 RoundWindowStyle.
        /// </summary>
        private Style roundWindowStyle;

        /// <summary>
        /// TabControl样式
        /// </summary>
        public Style SimpleTabControlStyle
        {
            get { return simpleTabControl; }
            set { simpleTabControl = value; OnPropertyChanged("SimpleTabControlStyle"); }
        }

        /// <summary>
        /// Plan 0 loads SimpleTabControl_Blue, plan 1 SimpleTabControl.
        /// </summary>
        private Style simpleTabControl;

        /// <summary>
        /// Values are assigned through the properties, so each one raises a change notification. A
        /// plan other than 0 or 1 assigns nothing, which leaves every style null and both colours
        /// transparent.
        /// </summary>
        public ApplicationColorPlan(int faceplan)
        {
            if (0 == faceplan)///蓝色背景
            {
                // FindResource throws if a key is missing, so every key in the chosen plan must
                // exist in the application resources, or construction fails partway through.
                WinRealTimeSmoothButtonStyle = (Style)Application.Current.FindResource("RealTimeSmoothButtonStyle_Blue");
                WinFullStyle = (Style)Application.Current.FindResource("FullScreenButtonStyle_Blue");
                WinBtn1Style = (Style)Application.Current.FindResource("WindowButton1Style_Blue");
                WinBtn4Style = (Style)Application.Current.FindResource("WindowButton4Style_Blue");
                WinBtn6Style = (Style)Application.Current.FindResource("WindowButton6Style_Blue");
                WinBtn7Style = (Style)Application.Current.FindResource("WindowButton7Style_Blue");
                WinBtn8Style = (Style)Application.Current.FindResource("WindowButton8Style_Blue");
                WinBtn9Style = (Style)Application.Current.FindResource("WindowButton9Style_Blue");
                WinBtn13Style = (Style)Application.Current.FindResource("WindowButton13Style_Blue");
                WinBtn16Style = (Style)Application.Current.FindResource("WindowButton16Style_Blue");
                WinBtn20Style = (Style)Application.Current.FindResource("WindowButton20Style_Blue");
                WinBtn25Style = (Style)Application.Current.FindResource("WindowButton25Style_Blue");
                WinBtn36Style = (Style)Application.Current.FindResource("WindowButton36Style_Blue");
                WinBtn49Style = (Style)Application.Current.FindResource("WindowButton49Style_Blue");
                WinBtn64Style = (Style)Application.Current.FindResource("WindowButton64Style_Blue");
                DefBtnStyle = (Style)Application.Current.FindResource("DefaultButtonStyle_Blue");
                SelectPlayFrameBorderColor = Colors.LightGreen;
                SetRoundWindowStyle = (Style)Application.Current.FindResource("RoundWindowStyle_Blue");
                SimpleTabControlStyle = (Style)Application.Current.FindResource("SimpleTabControl_Blue");
                SelectStartColor = Colors.Blue;
                SelectEndColor = Colors.SlateBlue;
            }
            else if (1 == faceplan)///黑色背景
            {
                WinRealTimeSmoothButtonStyle = (Style)Application.Current.FindResource("RealTimeSmoothButtonStyle");
                WinFullStyle = (Style)Application.Current.FindResource("FullScreenButtonStyle");
                WinBtn1Style = (Style)Application.Current.FindResource("WindowButton1Style");
                WinBtn4Style = (Style)Application.Current.FindResource("WindowButton4Style");
                WinBtn6Style = (Style)Application.Current.FindResource("WindowButton6Style");
                WinBtn7Style = (Style)Application.Current.FindResource("WindowButton7Style");
                WinBtn8Style = (Style)Application.Current.FindResource("WindowButton8Style");
                WinBtn9Style = (Style)Application.Current.FindResource("WindowButton9Style");
                WinBtn13Style = (Style)Application.Current.FindResource("WindowButton13Style");
                WinBtn16Style = (Style)Application.Current.FindResource("WindowButton16Style");
                WinBtn20Style = (Style)Application.Current.FindResource("WindowButton20Style");
                WinBtn25Style = (Style)Application.Current.FindResource("WindowButton25Style");
                WinBtn36Style = (Style)Application.Current.FindResource("WindowButton36Style");
                WinBtn49Style = (Style)Application.Current.FindResource("WindowButton49Style");
                WinBtn64Style = (Style)Application.Current.FindResource("WindowButton64Style");
                DefBtnStyle = (Style)Application.Current.FindResource("DefaultButtonStyle");
                SelectPlayFrameBorderColor = Colors.Yellow;
                SetRoundWindowStyle = (Style)Application.Current.FindResource("RoundWindowStyle");
                SimpleTabControlStyle = (Style)Application.Current.FindResource("SimpleTabControl");
                SelectStartColor = Colors.Black;
                SelectEndColor = Colors.Yellow;
            }
        }
    }
}
