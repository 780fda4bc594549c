/*
 * Backs a login form with bound email, password, agreement and button-enabled properties, plus a
 * login command. The command checks the inputs, asks the native layer for a machine code and sends
 * the credentials to the remote API. On success it shows a notice, waits one second and signs the
 * user in through UserSession. A null result shows an error and resets the form. An exception
 * shows its message and leaves the fields as they were.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Downloader.Ui
{
    // 登录界面的 ViewModel
    public sealed class LoginViewModel : INotifyPropertyChanged
    {
        private string _email;
        private string _password;
        private bool _agreementChecked;
        /// <summary>
        /// Starts as true, so the button is usable before any login attempt.
        /// </summary>
        private bool _bEnabled = true;
        private readonly ICommand _loginCommand;
        /// <summary>
        /// ResetForm invokes it after clearing the fields. When nothing has assigned it, as during
        /// the constructor's ResetForm call, nothing happens.
        /// </summary>
        private Action _clearPasswordAction;

        public LoginViewModel()
        {
            // The lambda awaits NA_LoginAsync, which catches its own exceptions and turns them
            // into notifications.
            _loginCommand = new RelayCommand(
                async _ => await NA_LoginAsync(), null);

            // 初始化
            ResetForm();
        }

        public string Email
        {
            get => _email;
            // Only Email compares against the old value. The other setters raise PropertyChanged
            // on every assignment, even when the value does not change.
            set { if (_email != value) { _email = value; RaisePropertyChanged(StringResources.Get(1288285896)); } }
        }

        public string Password
        {
            get => _password;
            set { _password = value; RaisePropertyChanged(StringResources.Get(1288285948)); }
        }

        public bool IsAgreementChecked
        {
            get => _agreementChecked;
            set { _agreementChecked = value; RaisePropertyChanged(StringResources.Get(1288285935)); }
        }

        public bool IsLoginButtonEnabled
        {
            get => _bEnabled;
            set { _bEnabled = value; RaisePropertyChanged(StringResources.Get(1288285844)); }
        }

        public ICommand LoginCommand => _loginCommand;

        public Action ClearPasswordAction
        {
            get => _clearPasswordAction;
            set => _clearPasswordAction = value;
        }

        /// <summary>
        /// Clears all three inputs and re-enables the button, raising a change notification for
        /// each property it sets.
        /// </summary>
        public void ResetForm()
        {
            Email = string.Empty;
            Password = string.Empty;
            IsAgreementChecked = false;
            ClearPasswordAction?.Invoke();
            IsLoginButtonEnabled = true;
        }

        private async Task NA_LoginAsync()
        {
            Logger.Debug(StringResources.Get(1288285989), StringResources.Get(1288286152), 86);

            // Empty fields are checked before the agreement box. Both checks return before the
            // button is disabled, so the finally block never runs for them.
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
            {
                NotificationService.GetInstance().Show(StringResources.Get(1288285787), MessageSeverity.Info);
                return;
            }
            if (!IsAgreementChecked)
            {
                NotificationService.GetInstance().Show(StringResources.Get(1288285806), MessageSeverity.Info);
                return;
            }

            // Disabled for the whole remote call so repeated clicks cannot start parallel logins.
            // The finally block re-enables it on success, on a null result and on an exception.
            IsLoginButtonEnabled = false;
            try
            {
                var mcode = NativeMethods.GetMachineCode();
                var loginResult = await RemoteApi.LoginAsync(Email, Password, mcode);

                if (loginResult != null)
                {
                    NotificationService.GetInstance().Show(StringResources.Get(1288285697), MessageSeverity.Success);
                    // Waits 1000 ms after the success notice before calling SignIn. The button
                    // stays disabled during this wait.
                    await Task.Delay(1000);

                    UserSession.SignIn(loginResult.Token, Email, Password, mcode);
                }
                else
                {
                    NotificationService.GetInstance().Show(StringResources.Get(1288285736), MessageSeverity.Error);
                    // A failed login clears the email, password and agreement box, while the
                    // exception path below keeps them.
                    ResetForm();
                }
            }
            catch (Exception ex)
            {
                // Falls back to an empty string if the exception has no message.
                NotificationService.GetInstance().Show(ex.Message ?? string.Empty, MessageSeverity.Error);
            }
            finally
            {
                IsLoginButtonEnabled = true;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e));
    }
}
