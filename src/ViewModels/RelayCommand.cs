/*
 * Wraps delegates as an ICommand; with no predicate it is always executable, and CanExecuteChanged
 * forwards to CommandManager.RequerySuggested so WPF re-queries CanExecute on its own.
 */
using System.Windows.Input;

namespace WpfBrabevel.ViewModels;

internal class RelayCommand : ICommand
{
    private readonly Action<object?> _execute;
    private readonly Func<object?, bool>? _canExecute;

    public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>
    /// A missing predicate yields null, and null != false is true.
    /// </summary>
    public bool CanExecute(object? p) => _canExecute?.Invoke(p) != false;
    public void Execute(object? p) => _execute(p);

    public event EventHandler? CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }
}
