using System;

namespace NorraTro.Peace.Code
{
    public interface ICommand
    {
        void Execute(object arg);

        bool CanExecute(object arg);

        event EventHandler CanExecuteChanged;
    }
}
