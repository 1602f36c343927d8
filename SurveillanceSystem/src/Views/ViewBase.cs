/*
 * Defines a Window base type with six Visibility dependency properties, each registered with a
 * Collapsed default, so its element stays hidden until a subclass instance, style or binding sets
 * it to Visible. Each public property only wraps GetValue and SetValue on its static field, and
 * all six follow the same pattern.
 */
using System.Windows;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// Derived windows such as UnlockView inherit these properties, so a view can show an element
    /// just by setting the matching value.
    /// </summary>
    public class ViewBase : Window
    {
        /// <summary>
        /// The registered name must stay equal to the wrapper property's name below, because XAML
        /// resolves setters and bindings by that name.
        /// </summary>
        public static readonly DependencyProperty IsLockButtonVisibilityProperty =
            DependencyProperty.Register("IsLockButtonVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// WPF can set the value through the dependency property directly, skipping this setter, so
        /// logic added here would not always run.
        /// </summary>
        public Visibility IsLockButtonVisibility
        {
            get { return (Visibility)GetValue(IsLockButtonVisibilityProperty); }
            set { SetValue(IsLockButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Same pattern as above, and likewise Collapsed unless set.
        /// </summary>
        public static readonly DependencyProperty IsMenuButtonVisibilityProperty =
            DependencyProperty.Register("IsMenuButtonVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility IsMenuButtonVisibility
        {
            get { return (Visibility)GetValue(IsMenuButtonVisibilityProperty); }
            set { SetValue(IsMenuButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Collapsed by default, like the other five properties.
        /// </summary>
        public static readonly DependencyProperty IsMinimizeButtonVisibilityProperty =
            DependencyProperty.Register("IsMinimizeButtonVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility IsMinimizeButtonVisibility
        {
            get { return (Visibility)GetValue(IsMinimizeButtonVisibilityProperty); }
            set { SetValue(IsMinimizeButtonVisibilityProperty, value); }
        }
        
        public static readonly DependencyProperty IsSwitchButtonVisibilityProperty =
            DependencyProperty.Register("IsSwitchButtonVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility IsSwitchButtonVisibility
        {
            get { return (Visibility)GetValue(IsSwitchButtonVisibilityProperty); }
            set { SetValue(IsSwitchButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Same registration pattern, with Collapsed as the default.
        /// </summary>
        public static readonly DependencyProperty IsCloseButtonVisibilityProperty =
            DependencyProperty.Register("IsCloseButtonVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility IsCloseButtonVisibility
        {
            get { return (Visibility)GetValue(IsCloseButtonVisibilityProperty); }
            set { SetValue(IsCloseButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Last of the six, also Collapsed until a view sets it Visible.
        /// </summary>
        public static readonly DependencyProperty IsTitleBarVisibilityProperty =
            DependencyProperty.Register("IsTitleBarVisibility",
            typeof(Visibility), typeof(ViewBase),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility IsTitleBarVisibility
        {
            get { return (Visibility)GetValue(IsTitleBarVisibilityProperty); }
            set { SetValue(IsTitleBarVisibilityProperty, value); }
        }
    }
}
