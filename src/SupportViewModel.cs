/*
 * Exposes two commands to a view: feedback opens a fixed resource string through the shell, and
 * logout signs the user out through UserSession. Neither command passes a can-execute predicate,
 * and no property here raises PropertyChanged.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Downloader.Ui
{
    // 反馈与注销命令的 ViewModel
    public sealed class SupportViewModel : INotifyPropertyChanged
    {
        private readonly ICommand _feedbackCommand;
        private readonly ICommand _logoutCommand;

        public SupportViewModel()
        {
            _feedbackCommand = new RelayCommand(NA_OnFeedback, null);
            _logoutCommand = new RelayCommand(NA_OnLogout, null);
        }

        public ICommand FeedbackCommand => _feedbackCommand;
        public ICommand LogoutCommand => _logoutCommand;

        private void NA_OnFeedback(object e)
        {
            // The target comes from the string table. UseShellExecute hands it to the operating
            // system's registered handler instead of running it directly.
            var p = new ProcessStartInfo(StringResources.Get(1288283056)) { UseShellExecute = true };
            Process.Start(p);
        }

        private void NA_OnLogout(object e)
        {
            // Logout ignores the command parameter and leaves all session teardown to
            // UserSession.SignOut.
            UserSession.SignOut();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e));
    }
}
