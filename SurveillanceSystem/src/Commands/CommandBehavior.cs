/*
 * Lets XAML hook a public instance event of any element to a command by name, using attached
 * properties. Setting RoutedEventName fires its change callback, which looks the event up by
 * reflection on the element's runtime type. It then attaches a handler built by an EventHooker
 * that holds the element. Nothing in this class reads Parameter or TheCommandToRun; they are
 * stored on the same element that is handed to the EventHooker. The Addition properties repeat the
 * same pattern with their own callback and values, so one element can have two events hooked at
 * once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
 
namespace SurveillanceSystem.Commands
{
    /// <summary>
    /// Holds no fields besides the property identifiers. Every value lives on the element it is set
    /// on, so one static class serves all elements that use it.
    /// </summary>
    public static class CommandBehavior
    {
        #region Parameter
 
        /// <summary>
        /// Parameter Dependency Property
        /// </summary>
        public static readonly DependencyProperty ParameterProperty =
            DependencyProperty.RegisterAttached("Parameter", typeof(Object), typeof(CommandBehavior),
                new FrameworkPropertyMetadata((Object)null));
 
        /// <summary>
        /// Gets the Parameter property.
        /// </summary>
        public static Object GetParameter(DependencyObject d)
        {
            return (Object)d.GetValue(ParameterProperty);
        }
 
        /// <summary>
        /// Sets the Parameter property.
        /// </summary>
        public static void SetParameter(DependencyObject d, Object value)
        {
            d.SetValue(ParameterProperty, value);
        }
 
        #endregion
 
        #region TheCommandToRun
 
        /// <summary>
        /// TheCommandToRun Dependency Property
        /// </summary>
        public static readonly DependencyProperty TheCommandToRunProperty =
            DependencyProperty.RegisterAttached("TheCommandToRun", typeof(ICommand), typeof(CommandBehavior),
                new FrameworkPropertyMetadata((ICommand)null));
 
        /// <summary>
        /// Gets the TheCommandToRun property.
        /// </summary>
        public static ICommand GetTheCommandToRun(DependencyObject d)
        {
            return (ICommand)d.GetValue(TheCommandToRunProperty);
        }
 
        /// <summary>
        /// Sets the TheCommandToRun property.
        /// </summary>
        public static void SetTheCommandToRun(DependencyObject d, ICommand value)
        {
            d.SetValue(TheCommandToRunProperty, value);
        }
 
        #endregion
 
        #region RoutedEventName
 
        /// <summary>
        /// RoutedEventName Dependency Property
        /// </summary>
        public static readonly DependencyProperty RoutedEventNameProperty =
            DependencyProperty.RegisterAttached("RoutedEventName", typeof(string), typeof(CommandBehavior),
                new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(OnRoutedEventNameChanged)));
 
        /// <summary>
        /// Gets the RoutedEventName property.
        /// </summary>
        public static string GetRoutedEventName(DependencyObject d)
        {
            return (string)d.GetValue(RoutedEventNameProperty);
        }
 
        /// <summary>
        /// Sets the RoutedEventName property.
        /// </summary>
        public static void SetRoutedEventName(DependencyObject d, string value)
        {
            d.SetValue(RoutedEventNameProperty, value);
        }
 
        /// <summary>
        /// Handles changes to the RoutedEventName property.
        /// </summary>
        private static void OnRoutedEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs for each change of the name on an element. Leaving the name at its default
            // empty string never triggers it, because the callback fires only when the value
            // differs from the old one.
            string eventName = (string)e.NewValue;

            // An empty or null name hooks nothing. Clearing or changing the name does not detach a
            // handler hooked for an earlier name, so each change to a new non-empty name adds one
            // more handler.
            if (!string.IsNullOrEmpty(eventName))
            {
                // A new EventHooker is created for each change and tied to this element, so
                // handlers on different elements never share one.
                EventHooker eh = new EventHooker();
                eh.ObjectWithAttachedCommand = d;

                // The lookup runs on the runtime type, so a name such as "Click" on a Button finds
                // the inherited public event. Only public instance events qualify, and the name
                // must match exactly, including case.
                EventInfo ei = d.GetType().GetEvent(eventName,
                    BindingFlags.Public | BindingFlags.Instance);

                // A misspelled or non-public event name is ignored without any error. A typo in
                // the binding shows up only as an event that runs nothing.
                if (ei != null)
                {
                    // AddEventHandler subscribes the delegate built for this EventInfo. Reflection
                    // throws if that delegate does not match the event's handler type.
                    ei.AddEventHandler(d, eh.GetNewEventHandlerToRunCommand(ei));
                }
            }
        }
 
        #endregion

        #region ParameterAddition

        /// <summary>
        /// ParameterAddition Dependency Property
        /// </summary>
        public static readonly DependencyProperty ParameterAdditionProperty =
            DependencyProperty.RegisterAttached("ParameterAddition", typeof(Object), typeof(CommandBehavior),
                new FrameworkPropertyMetadata((Object)null));

        /// <summary>
        /// Gets the ParameterAddition property.
        /// </summary>
        public static Object GetParameterAddition(DependencyObject d)
        {
            return (Object)d.GetValue(ParameterAdditionProperty);
        }

        /// <summary>
        /// Sets the ParameterAddition property.
        /// </summary>
        public static void SetParameterAddition(DependencyObject d, Object value)
        {
            d.SetValue(ParameterAdditionProperty, value);
        }

        #endregion

        #region TheCommandToRunAddition

        /// <summary>
        /// TheCommandToRunAddition Dependency Property
        /// </summary>
        public static readonly DependencyProperty TheCommandToRunAdditionProperty =
            DependencyProperty.RegisterAttached("TheCommandToRunAddition", typeof(ICommand), typeof(CommandBehavior),
                new FrameworkPropertyMetadata((ICommand)null));

        /// <summary>
        /// Gets the TheCommandToRunAddition property.
        /// </summary>
        public static ICommand GetTheCommandToRunAddition(DependencyObject d)
        {
            return (ICommand)d.GetValue(TheCommandToRunAdditionProperty);
        }

        /// <summary>
        /// Sets the TheCommandToRunAddition property.
        /// </summary>
        public static void SetTheCommandToRunAddition(DependencyObject d, ICommand value)
        {
            d.SetValue(TheCommandToRunAdditionProperty, value);
        }

        #endregion
 
        #region RoutedEventNameAddition
 
        /// <summary>
        /// RoutedEventNameAddition Dependency Property
        /// </summary>
        public static readonly DependencyProperty RoutedEventNameAdditionProperty =
            DependencyProperty.RegisterAttached("RoutedEventNameAddition", typeof(string), typeof(CommandBehavior),
                new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(OnRoutedEventNameChangedAddition)));
 
        /// <summary>
        /// Gets the RoutedEventNameAddition property.
        /// </summary>
        public static string GetRoutedEventNameAddition(DependencyObject d)
        {
            return (string)d.GetValue(RoutedEventNameAdditionProperty);
        }
 
        /// <summary>
        /// Sets the RoutedEventNameAddition property.
        /// </summary>
        public static void SetRoutedEventNameAddition(DependencyObject d, string value)
        {
            d.SetValue(RoutedEventNameAdditionProperty, value);
        }
 
        /// <summary>
        /// Handles changes to the RoutedEventNameAddition property.
        /// </summary>
        private static void OnRoutedEventNameChangedAddition(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same steps as OnRoutedEventNameChanged, with its own EventHooker, for the second
            // event name on the element.
            string eventName = (string)e.NewValue;

            if (!string.IsNullOrEmpty(eventName))
            {
                EventHooker eh = new EventHooker();
                eh.ObjectWithAttachedCommand = d;

                EventInfo ei = d.GetType().GetEvent(eventName,
                    BindingFlags.Public | BindingFlags.Instance);

                if (ei != null)
                {
                    // Uses the Addition handler builder, so this event is kept apart from the one
                    // hooked through RoutedEventName.
                    ei.AddEventHandler(d, eh.GetNewEventHandlerToRunCommandAddition(ei));
                }
            }
        }
 
        #endregion
    }
}
