/* System */
using System;
using System.Windows;
using System.Windows.Input;

namespace SurveillanceSystem.Commands
{
  /// <summary>
  /// This class facilitates associating a key binding in XAML markup to a command
  /// defined in a View Model by exposing a Command dependency property. 
  /// The class derives from Freezable to work around a limitation in WPF when data-binding from XAML.
  /// </summary>
  public class CommandReference : Freezable, ICommand
  {
    #region Constructors

    public CommandReference()
    {
      // Blank
    }

    #endregion // Constructors

    #region Properties

    /// <summary>
    /// A reference to the ICommand instance. 
    /// </summary>
    public ICommand Command
    {
      get { return (ICommand)GetValue(CommandProperty); }
      set { SetValue(CommandProperty, value); }
    }

    /// <summary>
    /// Identifies the Command dependency property
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandReference),
        new PropertyMetadata(new PropertyChangedCallback(OnCommandChanged)));

    #endregion // Properties

    #region ICommand Members

    /// <summary>
    /// Determines if the command can execute by consulting the bound command instance. 
    /// </summary>
    public bool CanExecute(object parameter)
    {
      return Command == null ? false : Command.CanExecute(parameter);
    }

    /// <summary>
    /// Executes the command on the bound command instance.
    /// </summary>
    public void Execute(object parameter)
    {
      // Throws NullReferenceException when no command is bound; callers are expected to check
      // CanExecute first.
      Command.Execute(parameter);
    }

    /// <summary>
    /// These handlers are moved to the bound command, so subscribers hear that command's
    /// CanExecuteChanged directly; this class never raises the event itself.
    /// </summary>
    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Moves the CanExecuteChanged handlers from the old command to the new one.
    /// </summary>
    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Uses the handlers present at the time of the change, so handlers added after the command
      // was set are not moved to the command.
      var commandReference = d as CommandReference;
      var oldCommand = e.OldValue as ICommand;
      var newCommand = e.NewValue as ICommand;

      // Moves the subscribers off the old command so it no longer notifies them after a
      // replacement.
      if (oldCommand != null)
        oldCommand.CanExecuteChanged -= commandReference.CanExecuteChanged;
      if (newCommand != null)
        newCommand.CanExecuteChanged += commandReference.CanExecuteChanged;
    }
    #endregion // ICommand Members

    #region Freezable

    /// <summary>
    /// Cloning or freezing a copy throws, so an instance must not be cloned, for example through a
    /// style or template that copies Freezables.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      throw new NotImplementedException();
    }

    #endregion // Freezable
  }
}
