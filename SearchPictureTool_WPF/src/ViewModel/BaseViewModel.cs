/*
 * Base view model providing INotifyPropertyChanged plus two window commands, drag and close. Each
 * command is created on first access and then reused. Both expect the window as the command
 * parameter and do nothing when it is not a BaseWindow; the handlers are virtual so derived view
 * models can replace them.
 */
using DesktopWidget_WPF.ViewModel;
using SearchPictureTool_WPF.View;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace SearchPictureTool_WPF.ViewModel
{
    [Serializable]
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // The null-conditional call skips raising when nothing has subscribed; a null name is
            // passed through unchanged.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region 拖动窗体

        private ICommand dragMoveCommand;

        public ICommand DragMoveCommand => dragMoveCommand ?? (dragMoveCommand = new CommandHandler(DragMove));

        public virtual void DragMove(object parameter)
        {
            if (parameter is BaseWindow window)
                window.DragMove();
        }


        #endregion

        #region 关闭窗口

        private ICommand closeCommand;

        public ICommand CloseCommand => closeCommand ?? (closeCommand = new CommandHandler(Close));

        public virtual void Close(object parameter)
        {
            if (parameter is BaseWindow window)
            {
                // DialogResult is set to false before closing so that code waiting on ShowDialog
                // receives false.
                window.DialogResult = false;
                window.Close();
            }
        }
        #endregion
    }
}
