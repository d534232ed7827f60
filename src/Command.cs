/*
 * Commands that run a stored delegate when invoked through ICommand. Both types answer CanExecute
 * from IsEnabled alone, ignoring the parameter, and raise CanExecuteChanged on every IsEnabled
 * assignment, even when the value does not change.
 */
using System;
using System.Windows.Input;

namespace PokeSharpDex
{
    public class Command : ICommand
    {
        public Action Action { get; set; }
        /// <summary>
        /// DisplayName is only stored; nothing here reads it.
        /// </summary>
        public string DisplayName { get; set; }

        public Command(Action action)
        {
            this.Action = action;
        }

        public void Execute(object parameter)
        {
            // A null Action makes Execute do nothing rather than throw.
            if (Action != null)
                this.Action();
        }

        public bool CanExecute(object parameter)
        {
            return this.IsEnabled;
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                this._isEnabled = value;
                if (CanExecuteChanged != null)
                    this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;
    }

    /// <summary>
    /// Unlike Command, this type has no DisplayName.
    /// </summary>
    public class Command<T> : ICommand
    {
        public Action<T> Action { get; set; }

        public Command(Action<T> action)
        {
            this.Action = action;
        }

        public void Execute(object parameter)
        {
            // The type test silently skips an argument of the wrong type, and a null parameter
            // also fails it, so the delegate never receives null.
            if (Action != null && parameter is T)
                this.Action((T)parameter);
        }

        public bool CanExecute(object parameter)
        {
            return this.IsEnabled;
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                this._isEnabled = value;
                if (CanExecuteChanged != null)
                    this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler CanExecuteChanged;
    }
}
