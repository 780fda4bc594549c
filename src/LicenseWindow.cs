/*
 * Drives a product detail window for one catalog product, chosen by id when the window is built.
 * The constructor looks the product up once and fills the name and license text. It also disables
 * the check button when the product's install check for the chosen variant reports true. The share
 * button opens the product's website. The local-file button and the download button each close the
 * window, run an install through UpdateManager, and then log and show a notification that depends
 * on whether the install succeeded.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Downloader.Ui
{
    // 商品详情窗口
    public sealed partial class LicenseWindow : Window
    {
        /// <summary>
        /// Set once in the constructor from the catalog. Every handler reads the name, id, website
        /// and description from it.
        /// </summary>
        private readonly ProductData _product;
        /// <summary>
        /// Picks the variant. It decides which install check can disable the button, and it is
        /// passed unchanged to both UpdateManager install calls.
        /// </summary>
        private readonly bool _isAlternate;

        public LicenseWindow(int productId, bool isAlternate)
        {
            InitializeComponent();
            _isAlternate = isAlternate;
            // InitializeComponent must run before NA_UpdateUI, which writes to the named controls,
            // and the product must be loaded first because NA_UpdateUI reads it.
            _product = ProductCatalog.GetProduct(productId);
            NA_UpdateUI();
        }

        private void NA_UpdateUI()
        {
            ProductNameText.Text = StringResources.Get(1288284158) + _product.ProductName;
            // The alternate variant tests IsInstalling2020 and the other tests IsInstalling2024.
            // This code only ever disables the button, so in any other case it keeps the state the
            // window markup gave it.
            if (_isAlternate)
            {
                if (_product.IsInstalling2020()) CheckButton.IsEnabled = false;
            }
            else
            {
                if (_product.IsInstalling2024()) CheckButton.IsEnabled = false;
            }
            LicenseInfoText.Text = StringResources.Get(1288284145) + _product.GetDescription();
        }

        private void NA_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void NA_Share_Click(object sender, RoutedEventArgs e)
        {
            string link = _product.GetWebsite();
            // A null or empty website shows an error notification and returns before any process
            // is started.
            if (string.IsNullOrEmpty(link)) { NotificationService.GetInstance().Show(StringResources.Get(1288284055), MessageSeverity.Error); return; }
            // UseShellExecute lets the operating system open the link with its registered handler
            // instead of trying to run it as an executable.
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }

        private async void NA_Local_Click(object sender, RoutedEventArgs e)
        {
            NotificationService.GetInstance().Show(StringResources.Get(1288282539), MessageSeverity.Info);
            // The window closes before the file dialog appears. This async void handler keeps
            // running after Close and still uses the _product field.
            Close();
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = StringResources.Get(1288282182), FilterIndex = 1, Multiselect = false };

            // ShowDialog returns a nullable bool, so only an explicit true goes on. A cancelled or
            // dismissed dialog ends the handler with no further message.
            if (dialog.ShowDialog() == true)
            {
                var fileName = dialog.FileName;
                Logger.Info(StringResources.Get(1288282132) + fileName, StringResources.Get(1288282154), 113);

                // The install result alone decides between the success log and notification and
                // the error log and notification.
                if (await UpdateManager.InstallFromPackageAsync(_product.GetId(), _isAlternate, fileName))
                {
                    Logger.Info(StringResources.Get(1288282295) + _product.ProductName + StringResources.Get(1288283993), StringResources.Get(1288282154), 120);
                    NotificationService.GetInstance().Show(_product.ProductName + StringResources.Get(1288284024), MessageSeverity.Success);
                }
                else
                {
                    Logger.Error(StringResources.Get(1288282295) + _product.ProductName + StringResources.Get(1288283931), StringResources.Get(1288282154), 125);
                    NotificationService.GetInstance().Show(StringResources.Get(1288283914) + _product.ProductName + StringResources.Get(1288279758), MessageSeverity.Error);
                }
            }
        }

        private async void NA_Download_Update_Click(object sender, RoutedEventArgs e)
        {
            NotificationService.GetInstance().Show(StringResources.Get(1288283955), MessageSeverity.Info);
            Close();
            // Same flow as the local-file handler, but with no file path. The window is already
            // closed while the install is awaited.
            if (await UpdateManager.InstallAsync(_product.GetId(), _isAlternate))
            {
                Logger.Info(StringResources.Get(1288284119) + _product.ProductName + StringResources.Get(1288283993), StringResources.Get(1288282154), 87);
                NotificationService.GetInstance().Show(_product.ProductName + StringResources.Get(1288284024), MessageSeverity.Success);
            }
            else
            {
                Logger.Error(StringResources.Get(1288284119) + _product.ProductName + StringResources.Get(1288283931), StringResources.Get(1288282154), 92);
                NotificationService.GetInstance().Show(StringResources.Get(1288283914) + _product.ProductName + StringResources.Get(1288279758), MessageSeverity.Error);
            }
        }
    }
}
