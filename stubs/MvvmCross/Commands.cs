// Replacement for MvvmCross (Commands): MvxCommand and MvxAsyncCommand (plain and typed) that run only when CanExecute allows and raise CanExecuteChanged.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Logging;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // The event is raised on the calling thread and holds its handlers by strong
            // reference, whereas MvvmCross commands can marshal it to the UI thread and by default
            // hold subscribers weakly.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Turns a command parameter into T (null gives default).
        /// </summary>
        protected static T Cast<T>(object parameter)
        {
            if (parameter is T typed)
            {
                return typed;
            }
            if (parameter == null)
            {
                return default;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(target.IsEnum ? Enum.ToObject(target, parameter) : Convert.ChangeType(parameter, target));
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public bool CanExecute() => CanExecute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }

        public void Execute() => Execute(null);
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public bool CanExecute() => CanExecute(default(T));

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(parameter);
            }
        }

        public void Execute() => Execute(default(T));

        void ICommand.Execute(object parameter) => Execute(Cast<T>(parameter));
    }

    /// <summary>
    /// Shared running state: unless concurrent runs are allowed, CanExecute is false while a run
    /// is in progress. Failures of a fire-and-forget Execute are logged.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        /// <summary>
        /// This counter is the only record of a run in progress: unlike MvvmCross's async commands,
        /// this stub has no IsRunning property and no cancellation (no Cancel method or
        /// CancellationToken overloads).
        /// </summary>
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected bool CanStart => _allowConcurrentExecutions || _running == 0;

        protected async Task Run(Func<Task> execute)
        {
            _running++;
            RaiseCanExecuteChanged();
            try
            {
                await (execute() ?? Task.CompletedTask);
            }
            finally
            {
                _running--;
                RaiseCanExecuteChanged();
            }
        }

        protected static async void FireAndForget(Func<Task> run)
        {
            try
            {
                await run();
            }
            catch (Exception exception)
            {
                MvxLog.Info("Async command failed: " + exception);
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => CanStart && (_canExecute == null || _canExecute());

        public bool CanExecute() => CanExecute(null);

        public Task ExecuteAsync(object parameter = null)
        {
            return CanExecute(parameter) ? Run(_execute) : Task.CompletedTask;
        }

        public void Execute(object parameter) => FireAndForget(() => ExecuteAsync(parameter));

        public void Execute() => Execute(null);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => CanStart && (_canExecute == null || _canExecute(parameter));

        public bool CanExecute() => CanExecute(default(T));

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        public Task ExecuteAsync(T parameter)
        {
            return CanExecute(parameter) ? Run(() => _execute(parameter)) : Task.CompletedTask;
        }

        public void Execute(T parameter) => FireAndForget(() => ExecuteAsync(parameter));

        public void Execute() => Execute(default(T));

        void ICommand.Execute(object parameter) => Execute(Cast<T>(parameter));
    }
}
