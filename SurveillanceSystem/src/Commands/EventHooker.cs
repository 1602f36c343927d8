/*
 * Builds handlers for events that CommandBehavior hooks on an element. Each handler reads the
 * command and parameter attached to ObjectWithAttachedCommand at the moment the event fires, so
 * values changed after hooking are picked up. It then runs the command with a list holding the
 * event args followed by the parameter. Two handler kinds serve the main pair and the Addition
 * pair of attached command and parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace SurveillanceSystem.Commands
{
    /// <summary>
    /// 为CommandBehavior挂接的事件生成处理函数：事件发生时执行附加到元素上的命令。
    /// 命令参数是一个List&lt;object&gt;：第一项是事件参数，其后是附加的Parameter
    /// （Parameter本身是列表时逐项加入）。
    /// </summary>
    public sealed class EventHooker
    {
        /// <summary>
        /// 附加了命令的元素
        /// </summary>
        public DependencyObject ObjectWithAttachedCommand { get; set; }

        /// <summary>
        /// 生成执行TheCommandToRun的事件处理函数
        /// </summary>
        public Delegate GetNewEventHandlerToRunCommand(EventInfo eventInfo)
        {
            return CreateHandler(eventInfo, "OnEventRaised");
        }

        /// <summary>
        /// 生成执行TheCommandToRunAddition的事件处理函数
        /// </summary>
        public Delegate GetNewEventHandlerToRunCommandAddition(EventInfo eventInfo)
        {
            return CreateHandler(eventInfo, "OnEventRaisedAddition");
        }

        private Delegate CreateHandler(EventInfo eventInfo, string methodName)
        {
            // Every WPF event handler takes (object, XxxEventArgs); the method below takes
            // (object, EventArgs), which binds to any of them by parameter contravariance.
            MethodInfo method = typeof(EventHooker).GetMethod(methodName,
                BindingFlags.NonPublic | BindingFlags.Instance);
            // The delegate is bound to this instance, so each hooker answers for the single
            // element stored in ObjectWithAttachedCommand.
            return Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
        }

        private void OnEventRaised(object sender, EventArgs e)
        {
            RunCommand(CommandBehavior.GetTheCommandToRun(ObjectWithAttachedCommand),
                CommandBehavior.GetParameter(ObjectWithAttachedCommand), e);
        }

        private void OnEventRaisedAddition(object sender, EventArgs e)
        {
            RunCommand(CommandBehavior.GetTheCommandToRunAddition(ObjectWithAttachedCommand),
                CommandBehavior.GetParameterAddition(ObjectWithAttachedCommand), e);
        }

        private static void RunCommand(ICommand command, object parameter, EventArgs e)
        {
            // With no command attached, the event is ignored.
            if (command == null)
            {
                return;
            }

            List<object> parameters = new List<object>();
            parameters.Add(e);
            // Example: Parameter [a, b] gives [e, a, b]; Parameter x gives [e, x]; a null
            // Parameter gives just [e]. A string is not an IList and is added whole.
            IList list = parameter as IList;
            if (list != null)
            {
                foreach (object item in list)
                {
                    parameters.Add(item);
                }
            }
            else if (parameter != null)
            {
                parameters.Add(parameter);
            }

            // CanExecute gets the same list as Execute, so a command can decline based on the
            // event args.
            if (command.CanExecute(parameters))
            {
                command.Execute(parameters);
            }
        }
    }
}
