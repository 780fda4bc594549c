/*
 * Installs, updates and uninstalls a product's package in the simulator's Community folder, for
 * the 2020 or the 2024 variant as chosen by the is2020 flag that each StatusLogger carries. A full
 * install validates the product's URLs, resolves the target folder, downloads the whole zip into a
 * temp folder and extracts it. A partial update reads the remote manifest, keeps only missing or
 * size-changed files, downloads them into a timestamped temp folder and then copies them over the
 * install. Every public entry point except UninstallAsync replaces the shared static
 * CancellationTokenSource on entry and disposes it in finally, and the private helpers read that
 * field directly, so the helpers only work inside those calls. Each successful path records the
 * version and folder through ProductCatalog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Downloader.Ui;
using Microsoft.Win32;

public static partial class UpdateManager
{
    /// <summary>
    /// Shared by whichever operation is running; InstallAsync, InstallFromPackageAsync and
    /// UpdateAsync create it and set it back to null in finally. Helpers read its Token with no
    /// null check, so calling one outside those methods throws NullReferenceException at its first
    /// cancellation check. Starting a new operation disposes the previous source.
    /// </summary>
    private static CancellationTokenSource cancellationSource;
    /// <summary>
    /// Community roots for the 2020 (primary) and 2024 (secondary) variants, filled by
    /// LoadCommunityFolders; they stay empty until then, or when no settings file names a path.
    /// </summary>
    private static string primaryRoot = string.Empty;
    private static string secondaryRoot = string.Empty;
    /// <summary>
    /// True only when the matching root was found; ResolveInstallDirectoryAsync reads these to
    /// decide whether it must ask the user for a folder.
    /// </summary>
    private static bool primaryRootCached = false;
    private static bool secondaryRootCached = false;

    public static async Task<bool> InstallAsync(int productId, bool is2020)
    {
        StatusLogger logger = new StatusLogger(productId, is2020, StringResources.Get(1288281841));
        string zipPath = null;
        // Drop any source left from an earlier call before making this run's source, which
        // DownloadPackageAsync uses for the zip download.
        cancellationSource?.Dispose();
        cancellationSource = new CancellationTokenSource();
        try
        {
            logger.Start(null);
            logger.SetRunning(true);
            // Each step returns false, null or empty on a handled failure, and the method stops
            // there returning false; the zip is downloaded only once the target folder is known,
            // so a cancelled folder dialog costs no download.
            bool valid = await ValidateAsync(logger);
            if (!valid)
            {
                return false;
            }
            string installDirectory = await ResolveInstallDirectoryAsync(logger);
            if (string.IsNullOrEmpty(installDirectory))
            {
                return false;
            }
            zipPath = await DownloadPackageAsync(logger);
            if (string.IsNullOrEmpty(zipPath))
            {
                return false;
            }
            // silent is false here, so InstallPackageAsync shows and hides the progress window
            // itself and reads the version from the remote manifest.
            bool installed = await InstallPackageAsync(logger, zipPath, installDirectory, false);
            if (installed)
            {
                logger.Complete();
            }
            return installed;
        }
        catch (OperationCanceledException)
        {
            // Cancellation from the download reaches here after DownloadPackageAsync logs and
            // rethrows it, and is reported as information rather than as an error.
            logger.Info("Installation was cancelled by the user");
            NotificationService.GetInstance().Show("Installation cancelled", MessageSeverity.Info, null);
            return false;
        }
        catch (Exception ex)
        {
            logger.Error("Installation failed: " + ex.Message, ex);
            NotificationService.GetInstance().Show("Installation failed: " + ex.Message, MessageSeverity.Error, null);
            return false;
        }
        finally
        {
            // zipPath is set only after a finished download, so the temp zip is removed on
            // success, failure and cancellation alike; DeletePackageFileAsync swallows its own
            // errors, so the remaining cleanup still runs.
            if (!string.IsNullOrEmpty(zipPath))
            {
                await DeletePackageFileAsync(zipPath);
            }
            logger.SetRunning(false);
            DownloadProgress.Instance.Finish();
            cancellationSource?.Dispose();
            cancellationSource = null;
        }
    }

    private static async Task<List<DownloadInfo>> GetChangedFilesAsync(StatusLogger logger, Record manifest, string installRoot)
    {
        List<DownloadInfo> filesToDownload = new List<DownloadInfo>();
        try
        {
            logger.Info(StringResources.Get(1288275088));
            // A file is queued only when it is missing or its length differs from the manifest's
            // FileSize; content is not compared. A local 1,024-byte file listed at 1,000 bytes is
            // queued, while a 1,000-byte file is kept.
            foreach (DownloadInfo file in manifest.content)
            {
                string localPath = Path.Combine(installRoot, file.local_path);
                bool needsDownload = false;
                if (!File.Exists(localPath))
                {
                    logger.Info("Local file missing: " + file.local_path);
                    needsDownload = true;
                }
                else
                {
                    FileInfo localFileInfo = new FileInfo(localPath);
                    if (localFileInfo.Length != file.FileSize)
                    {
                        logger.Info("File size mismatch: " + file.local_path + ", local file size: " + localFileInfo.Length + ", remote file size: " + file.FileSize + "");
                        needsDownload = true;
                    }
                }
                if (needsDownload)
                {
                    filesToDownload.Add(file);
                }
            }
            logger.Info($"Downloaded {filesToDownload.Count} of {manifest.content.Count} files");
            return filesToDownload;
        }
        catch (Exception ex)
        {
            // Logged and rethrown so ApplyPartialUpdateAsync's handlers and its temp folder
            // cleanup still run.
            logger.Error(StringResources.Get(1288281066) + ex.Message, ex);
            throw;
        }
    }

    private static async Task<string> ResolveInstallDirectoryAsync(StatusLogger logger)
    {
        // Pick the cached flag and root for the variant the logger was created with.
        bool cached = logger.Is2020() ? primaryRootCached : secondaryRootCached;
        string root = logger.Is2020() ? primaryRoot : secondaryRoot;
        if (!cached)
        {
            logger.Warning("JalteLix root not cached, running discovery");
            // With no discovered root the user picks a folder; that choice is used for this call
            // only and is not written to the static fields, so a later call asks again.
            root = AskForCommunityFolder();
            if (string.IsNullOrEmpty(root))
            {
                logger.Info("No installation found");
                return null;
            }
        }
        // The result is the product's own subfolder inside the Community root, taken from
        // GetInstallPath.
        root = Path.Combine(root, logger.GetProduct().GetInstallPath());
        logger.Info("JalteLix root found: " + root);
        return root;
    }

    /// <summary>
    /// Installs from a zip the user already has, with no URL validation and no download; the
    /// package file is not deleted afterwards.
    /// </summary>
    public static async Task<bool> InstallFromPackageAsync(int productId, bool is2020, string packagePath)
    {
        StatusLogger logger = new StatusLogger(productId, is2020, StringResources.Get(1288275449));
        cancellationSource?.Dispose();
        cancellationSource = new CancellationTokenSource();
        try
        {
            logger.Start("Fetching JalteLix package from path: " + Path.GetFileName(packagePath));
            logger.SetRunning(true);
            // The progress window is shown here because silent is true below, and
            // InstallPackageAsync then leaves visibility alone.
            DownloadProgress.Instance.SetVisibility(true);
            string folderPath = await ResolveInstallDirectoryAsync(logger);
            if (string.IsNullOrEmpty(folderPath))
            {
                return false;
            }
            // silent true makes InstallPackageAsync take the version from the file name and show a
            // message box on failure.
            bool installed = await InstallPackageAsync(logger, packagePath, folderPath, true);
            if (installed)
            {
                logger.Complete();
            }
            return installed;
        }
        catch (Exception ex)
        {
            // There is no separate cancellation handler here, so any exception, cancellation
            // included, is logged as an error and yields false.
            logger.Error("Failed to install JalteLix package: " + ex.Message, ex);
            return false;
        }
        finally
        {
            logger.SetRunning(false);
            DownloadProgress.Instance.SetVisibility(false);
            cancellationSource?.Dispose();
            cancellationSource = null;
        }
    }

    private static async Task<bool> ValidateAsync(StatusLogger logger)
    {
        string remote = logger.Is2020() ? logger.GetProduct().GetDownloadUrl2020() : logger.GetProduct().GetDownloadUrl2024();
        // The manifest URL is checked before the download URL, so when both are empty only the
        // manifest message appears; both come from the logger's variant.
        if (string.IsNullOrEmpty(logger.Is2020() ? logger.GetProduct().GetManifestUrl2020() : logger.GetProduct().GetManifestUrl2024()))
        {
            logger.Error(StringResources.Get(1288278795), null);
            NotificationService.GetInstance().Show(StringResources.Get(1288279004), MessageSeverity.Error, null);
            return false;
        }
        if (string.IsNullOrEmpty(remote))
        {
            logger.Error(StringResources.Get(1288279022), null);
            NotificationService.GetInstance().Show(StringResources.Get(1288278927), MessageSeverity.Error, null);
            return false;
        }
        logger.Info(StringResources.Get(1288278957));
        return true;
    }

    private static async Task<bool> InstallPackageAsync(StatusLogger logger, string packagePath, string installDirectory, bool silent)
    {
        try
        {
            logger.Info(StringResources.Get(1288281898) + Path.GetFileName(packagePath));
            // A missing, unreadable or empty zip fails here, before any window change or
            // extraction.
            if (!IsValidPackage(packagePath))
            {
                logger.Error(StringResources.Get(1288282057), null);
                return false;
            }
            if (!silent)
            {
                DownloadProgress.Instance.SetVisibility(true);
            }
            DownloadProgress.Instance.UpdateStatusText(StringResources.Get(1288280597) + logger.GetProduct().ProductName + StringResources.Get(1288277790));
            logger.Info(StringResources.Get(1288281990) + installDirectory);
            // Extraction runs on a thread-pool thread with overwrite on, so files already in the
            // folder are replaced and files not in the zip stay as they are.
            await Task.Run(() => ZipFile.ExtractToDirectory(packagePath, installDirectory, true));
            logger.Info(StringResources.Get(1288282032));
            if (!silent)
            {
                DownloadProgress.Instance.SetVisibility(false);
            }
            // silent marks the local-package path, whose version comes from the file name; the
            // download path fetches the manifest again, which falls back to a resource string on
            // failure.
            string version = silent ? GetPackageVersion(packagePath) : await GetLatestVersionAsync(logger);
            ProductCatalog.RecordInstall(logger.GetProduct().GetId(), version, installDirectory, logger.Is2020());
            logger.Info(StringResources.Get(1288281669) + version);
            return true;
        }
        catch (Exception ex)
        {
            // Hide the progress window only if this method showed it.
            if (!silent)
            {
                DownloadProgress.Instance.SetVisibility(false);
            }
            logger.Error(StringResources.Get(1288281618) + ex.Message, ex);
            // Only the local-package path shows a modal box here; InstallAsync shows its own
            // notification instead.
            if (silent)
            {
                MessageBox.Show("Installation failed: " + ex.Message, StringResources.Get(1288281800), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
    }

    /// <summary>
    /// Recursively removes the partial update's temp folder; errors are logged as warnings and
    /// swallowed so the caller's finally block completes.
    /// </summary>
    private static async Task DeleteDirectoryAsync(string directory)
    {
        try
        {
            if (Directory.Exists(directory))
            {
                await Task.Run(() => Directory.Delete(directory, true));
                Logger.Debug("Successfully deleted temporary zip file " + directory, StringResources.Get(1288275644), 723);
            }
        }
        catch (Exception ex)
        {
            Logger.Warning("Error deleting zip file: " + ex.Message, StringResources.Get(1288275644), 728);
        }
    }

    /// <summary>
    /// Downloads each listed file from baseUrl plus its relative path into the same relative path
    /// under targetDirectory, in list order, checking for cancellation before each file.
    /// </summary>
    private static async Task DownloadFilesAsync(StatusLogger logger, List<DownloadInfo> files, string baseUrl, string targetDirectory)
    {
        int FileCount = files.Count;
        int FilesDone = 0;
        // Total of the manifest sizes, used only in the first progress update.
        long totalDownloadSize = files.Sum(f => f.FileSize);
        long BytesDone = 0L;
        try
        {
            logger.Info($"Calculating total download size for {FileCount} files");
            DownloadProgress.Instance.UpdateDownloadStatus(StringResources.Get(1288280491), 0L, totalDownloadSize, string.Empty);
            foreach (DownloadInfo fileToDownload in files)
            {
                cancellationSource.Token.ThrowIfCancellationRequested();
                FilesDone++;
                logger.Info($"Downloading file {FilesDone}/{FileCount}: {fileToDownload.local_path}");
                string FileName = Path.GetFileName(fileToDownload.local_path);
                string downloadUrl = baseUrl + fileToDownload.local_path.Replace('\\', '/');
                string downloadFolderPath = Path.Combine(targetDirectory, fileToDownload.local_path);
                // Creates any missing subfolders so the download can write the file.
                Directory.CreateDirectory(Path.GetDirectoryName(downloadFolderPath));
                await RemoteApi.DownloadFileAsync(downloadUrl, downloadFolderPath, (long current, long total, string speed) =>
                {
                    // Progress adds finished files' bytes to the current file's figures: after a
                    // 100-byte file, 40 bytes of a 200-byte file shows as 140 of 300.
                    DownloadProgress.Instance.UpdateDownloadStatus($"{FileName} ({FilesDone}/{FileCount})", BytesDone + current, BytesDone + total, speed);
                }, cancellationSource.Token);
                // Advances by the manifest size, not by bytes received, so each later file's
                // progress starts from the summed listed sizes.
                BytesDone += fileToDownload.FileSize;
            }
            DownloadProgress.Instance.Hide();
            logger.Info(StringResources.Get(1288280174));
        }
        catch (OperationCanceledException)
        {
            // Every exit hides the progress window and rethrows, leaving the user-facing report to
            // UpdateAsync.
            DownloadProgress.Instance.Hide();
            logger.Info("Download operation was cancelled");
            throw;
        }
        catch (Exception ex)
        {
            DownloadProgress.Instance.Hide();
            logger.Error("Failed to download JalteLix package: " + ex.Message, ex);
            throw;
        }
    }

    public static async Task<bool> UpdateAsync(int productId, bool is2020)
    {
        StatusLogger logger = new StatusLogger(productId, is2020, StringResources.Get(1288278902));
        cancellationSource?.Dispose();
        cancellationSource = new CancellationTokenSource();
        try
        {
            logger.Start(null);
            logger.SetRunning(true);
            bool valid = await ValidateAsync(logger);
            if (!valid)
            {
                return false;
            }
            // No folder is resolved here; ApplyPartialUpdateAsync works on the recorded installed
            // path.
            bool updated = await ApplyPartialUpdateAsync(logger);
            if (updated)
            {
                logger.Complete();
            }
            return updated;
        }
        catch (OperationCanceledException)
        {
            logger.Info("Installation was cancelled by the user");
            NotificationService.GetInstance().Show(StringResources.Get(1288278891), MessageSeverity.Info, null);
            return false;
        }
        catch (Exception ex)
        {
            logger.Error("Failed to install JalteLix package: " + ex.Message, ex);
            NotificationService.GetInstance().Show("Failed to install JalteLix package: " + ex.Message, MessageSeverity.Error, null);
            return false;
        }
        finally
        {
            logger.SetRunning(false);
            DownloadProgress.Instance.Finish();
            cancellationSource?.Dispose();
            cancellationSource = null;
        }
    }

    private static async Task<string> GetLatestVersionAsync(StatusLogger logger)
    {
        try
        {
            // Fetches the manifest again only for its version number.
            Record val = await RemoteApi.GetManifestAsync(logger.Is2020() ? logger.GetProduct().GetManifestUrl2020() : logger.GetProduct().GetManifestUrl2024());
            return val.version;
        }
        catch (Exception ex)
        {
            logger.Warning(StringResources.Get(1288281878) + ex.Message);
            // On failure a fallback resource string is returned instead of throwing, so an install
            // that already extracted is still recorded.
            return StringResources.Get(1288275671);
        }
    }

    private static async Task DeletePackageFileAsync(string FilePath)
    {
        try
        {
            // Removes the file, then its parent folder only if it is now empty; for downloads the
            // parent is the shared InstallerTemp folder, which survives while anything else
            // remains in it.
            if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
            {
                await Task.Run(() => File.Delete(FilePath));
                Logger.Debug($"Successfully deleted folder {Path.GetFileName(FilePath)}", StringResources.Get(1288275644), 739);
            }
            // The parent check runs even when the file was already gone, so an empty leftover
            // folder is still removed; Directory.Delete here is non-recursive.
            string TargetDirectory = Path.GetDirectoryName(FilePath);
            if (Directory.Exists(TargetDirectory) && !Directory.EnumerateFileSystemEntries(TargetDirectory).Any())
            {
                await Task.Run(() => Directory.Delete(TargetDirectory));
                Logger.Debug("Successfully deleted parent folder", StringResources.Get(1288275644), 746);
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged, so the callers' finally blocks carry on.
            Logger.Warning("Error deleting folder: " + ex.Message, StringResources.Get(1288275644), 751);
        }
    }

    /// <summary>
    /// Copies each file from the temp tree to the same relative path under the install,
    /// overwriting; it runs only after every download finished, so a failed or cancelled download
    /// leaves the install untouched.
    /// </summary>
    private static async Task CopyFilesAsync(StatusLogger logger, List<DownloadInfo> files, string sourceRoot, string targetRoot)
    {
        int fileCount = files.Count;
        int copied = 0;
        try
        {
            logger.Info($"{StringResources.Get(1288280970)}{fileCount}{StringResources.Get(1288281021)}");
            DownloadProgress.Instance.SetVisibility(true);
            DownloadProgress.Instance.UpdateProgress(StringResources.Get(1288280651), fileCount, 0d);
            foreach (DownloadInfo file in files)
            {
                cancellationSource.Token.ThrowIfCancellationRequested();
                copied++;
                string SourcePath = Path.Combine(sourceRoot, file.local_path);
                string TargetPath = Path.Combine(targetRoot, file.local_path);
                logger.Info($"{StringResources.Get(1288280681)}{copied}/{fileCount}: {file.local_path}");
                // The bar counts finished files: copied - 1 before the copy and copied after, so
                // with three files the second shows 1 and then 2.
                DownloadProgress.Instance.UpdateProgressText(copied - 1, StringResources.Get(1288280597) + Path.GetFileName(file.local_path) + StringResources.Get(1288277790));
                Directory.CreateDirectory(Path.GetDirectoryName(TargetPath));
                await Task.Run(() => File.Copy(SourcePath, TargetPath, true));
                DownloadProgress.Instance.UpdateProgressText(copied, StringResources.Get(1288280579) + Path.GetFileName(file.local_path));
            }
            DownloadProgress.Instance.SetVisibility(false);
            DownloadProgress.Instance.Hide();
            logger.Info(StringResources.Get(1288280624));
        }
        catch (OperationCanceledException)
        {
            // Every exit hides the progress window and rethrows so UpdateAsync reports the result.
            DownloadProgress.Instance.SetVisibility(false);
            DownloadProgress.Instance.Hide();
            logger.Info(StringResources.Get(1288280780));
            throw;
        }
        catch (Exception ex)
        {
            DownloadProgress.Instance.SetVisibility(false);
            DownloadProgress.Instance.Hide();
            logger.Error(StringResources.Get(1288280810) + ex.Message, ex);
            throw;
        }
    }

    public static async Task<bool> UninstallAsync(int productId, bool is2020)
    {
        StatusLogger logger = new StatusLogger(productId, is2020, StringResources.Get(1288281789));
        try
        {
            logger.Start(null);
            if (logger.GetProduct() == null)
            {
                logger.Error(StringResources.Get(1288281773), null);
                return false;
            }
            string SourceDirectory = is2020 ? logger.GetProduct().GetInstalledPath2020() : logger.GetProduct().GetInstalledPath2024();
            // A missing folder still counts as success: the catalog entry is cleared so the
            // product no longer shows as installed.
            if (!DirectoryCleaner.Exists(SourceDirectory))
            {
                logger.Warning(StringResources.Get(1288281429) + SourceDirectory + StringResources.Get(1288281450));
                ProductCatalog.RecordUninstall(productId, is2020);
                return true;
            }
            logger.Info(StringResources.Get(1288281354) + SourceDirectory);
            // Deletes the whole product folder recursively on a thread-pool thread; this method
            // uses no cancellation token.
            await Task.Run(() => Directory.Delete(SourceDirectory, true));
            ProductCatalog.RecordUninstall(productId, is2020);
            logger.Complete();
            return true;
        }
        catch (Exception ex)
        {
            logger.Error(StringResources.Get(1288281378) + ex.Message, ex);
            return false;
        }
    }

    private static async Task<string> DownloadPackageAsync(StatusLogger logger)
    {
        try
        {
            logger.Info(StringResources.Get(1288280719));
            Record manifest = await RemoteApi.GetManifestAsync(logger.Is2020() ? logger.GetProduct().GetManifestUrl2020() : logger.GetProduct().GetManifestUrl2024());
            logger.Info(StringResources.Get(1288280746) + manifest.version);
            // Zips go into a shared InstallerTemp folder under the user's temp path; the
            // timestamp, to the second, keeps successive downloads of one product apart.
            string tempPath = Path.Combine(Path.GetTempPath(), "InstallerTemp");
            Directory.CreateDirectory(tempPath);
            string tempFilePath = Path.Combine(tempPath, $"{logger.GetProduct().ProductName}{StringResources.Get(1288275456)}{DateTime.Now:yyyyMMdd_HHmmss}.zip");
            string remote = logger.Is2020() ? logger.GetProduct().GetDownloadUrl2020() : logger.GetProduct().GetDownloadUrl2024();
            logger.Info("Downloading latest JalteLix version from path: " + remote);
            // Cancellation arrives through this token; InstallAsync deletes the returned file in
            // its finally block.
            await RemoteApi.DownloadFileAsync(remote, tempFilePath, cancellationSource.Token);
            logger.Info("Latest JalteLix version downloaded to temporary file path: " + Path.GetFileName(tempFilePath));
            return tempFilePath;
        }
        catch (OperationCanceledException)
        {
            logger.Info("JalteLix package download was cancelled");
            // Rethrown so InstallAsync decides what the user sees.
            throw;
        }
        catch (Exception ex)
        {
            logger.Error("Failed to download JalteLix package: " + ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    /// Updates an existing install in place from loose files stored beside the package URL,
    /// fetching only what the size check flags.
    /// </summary>
    private static async Task<bool> ApplyPartialUpdateAsync(StatusLogger logger)
    {
        string tempDirectory = null;
        try
        {
            logger.Info(StringResources.Get(1288281547));
            Record manifest = await RemoteApi.GetManifestAsync(logger.Is2020() ? logger.GetProduct().GetManifestUrl2020() : logger.GetProduct().GetManifestUrl2024());
            logger.Info(StringResources.Get(1288280746) + manifest.version);
            // The manifest must allow partial updates; otherwise this returns false and does not
            // fall back to a full install.
            if (!manifest.allow_partial_update)
            {
                logger.Error(StringResources.Get(1288281576), null);
                return false;
            }
            string installDirectory = logger.Is2020() ? logger.GetProduct().GetInstalledPath2020() : logger.GetProduct().GetInstalledPath2024();
            // Needs the recorded installed folder to exist; no folder dialog is offered here.
            if (string.IsNullOrEmpty(installDirectory) || !Directory.Exists(installDirectory))
            {
                logger.Error(StringResources.Get(1288281525), null);
                return false;
            }
            // A per-run folder under InstallerTemp, named from a resource prefix and a timestamp
            // to the second.
            tempDirectory = Path.Combine(Path.GetTempPath(), "InstallerTemp", $"{StringResources.Get(1288281202)}{DateTime.Now:yyyyMMdd_HHmmss}");
            Directory.CreateDirectory(tempDirectory);
            logger.Info(StringResources.Get(1288281188) + tempDirectory);
            string remote = logger.Is2020() ? logger.GetProduct().GetDownloadUrl2020() : logger.GetProduct().GetDownloadUrl2024();
            string baseUrl = GetFilesBaseUrl(remote);
            logger.Info(StringResources.Get(1288281088) + baseUrl);
            List<DownloadInfo> trimmedList = await GetChangedFilesAsync(logger, manifest, installDirectory);
            // When nothing differs, only the recorded version is updated and no files are fetched.
            if (trimmedList.Count == 0)
            {
                logger.Info("Skipping download. No changes detected");
                ProductCatalog.RecordInstall(logger.GetProduct().GetId(), manifest.version, installDirectory, logger.Is2020());
                logger.Info("Updated local version to: " + manifest.version);
                return true;
            }
            // Size is shown in whole MB by integer division: 5,500,000 bytes gives 5.
            Logger.Debug(
                $"Number of files in this update: {trimmedList.Count}; Total packaging size: {trimmedList.Sum(f => f.FileSize) / 1024L / 1024L} MB",
                StringResources.Get(1288275644), 400);
            // All files are downloaded before any copy, so the install changes only once the full
            // set is local.
            await DownloadFilesAsync(logger, trimmedList, baseUrl, tempDirectory);
            await CopyFilesAsync(logger, trimmedList, tempDirectory, installDirectory);
            ProductCatalog.RecordInstall(logger.GetProduct().GetId(), manifest.version, installDirectory, logger.Is2020());
            logger.Info("Updated local version to: " + manifest.version);
            return true;
        }
        catch (OperationCanceledException)
        {
            logger.Info("Installation was cancelled by the user");
            throw;
        }
        catch (Exception ex)
        {
            logger.Error("Failed to install JalteLix package: " + ex.Message, ex);
            throw;
        }
        finally
        {
            // tempDirectory is assigned only after the earlier checks pass, so early returns leave
            // nothing to remove.
            if (!string.IsNullOrEmpty(tempDirectory))
            {
                await DeleteDirectoryAsync(tempDirectory);
            }
        }
    }

    // Runs the installer's update check
    public static Task CheckForUpdates()
    {
        return UpdateChecker.CheckForUpdatesAsync();
    }

    // The base URL of a package's loose files, for a partial update
    public static string GetFilesBaseUrl(string packageUrl)
    {
        return packageUrl.Substring(0, packageUrl.LastIndexOf('/') + 1) + "files/";
    }

    // Asks the user for the simulator's Community folder
    public static string AskForCommunityFolder()
    {
        OpenFolderDialog dialog = new OpenFolderDialog { Title = "Select the simulator's Community folder" };
        // ShowDialog returns a nullable bool, so only an explicit OK yields a folder; cancelling
        // gives null, which ResolveInstallDirectoryAsync treats as no installation.
        return dialog.ShowDialog() == true ? dialog.FolderName : null;
    }

    // Finds the Community folders of MSFS 2020 and 2024 in their own settings
    public static void LoadCommunityFolders()
    {
        primaryRoot = FindCommunityFolder("Microsoft.FlightSimulator_8wekyb3d8bbwe", "Microsoft Flight Simulator");
        secondaryRoot = FindCommunityFolder("Microsoft.Limitless_8wekyb3d8bbwe", "Microsoft Flight Simulator 2024");
        // The flags are derived from the results, so calling this again refreshes both roots and
        // both flags.
        primaryRootCached = !string.IsNullOrEmpty(primaryRoot);
        secondaryRootCached = !string.IsNullOrEmpty(secondaryRoot);
    }

    private static string FindCommunityFolder(string storePackage, string steamFolder)
    {
        string[] settingsFiles =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", storePackage, "LocalCache", "UserCfg.opt"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), steamFolder, "UserCfg.opt")
        };
        // The store-install settings file is tried before the other one; missing files are skipped
        // and the first file with a matching line wins.
        foreach (string settingsFile in settingsFiles.Where(File.Exists))
        {
            // Matches the key, whitespace, then a quoted path: InstalledPackagesPath "D:\Sim"
            // yields D:\Sim\Community.
            Match match = Regex.Match(File.ReadAllText(settingsFile), "InstalledPackagesPath\\s+\"([^\"]+)\"");
            if (match.Success)
            {
                return Path.Combine(match.Groups[1].Value, "Community");
            }
        }
        // Empty rather than null, which LoadCommunityFolders turns into a false cached flag.
        return string.Empty;
    }

    // Whether a local package is a zip that can be extracted
    public static bool IsValidPackage(string packagePath)
    {
        try
        {
            using ZipArchive archive = ZipFile.OpenRead(packagePath);
            // A zip that opens but has no entries also counts as invalid.
            return archive.Entries.Count > 0;
        }
        catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
        {
            // Only I/O, format and access errors mean invalid; any other exception propagates to
            // the caller.
            return false;
        }
    }

    // The version in the package's file name
    public static string GetPackageVersion(string packagePath)
    {
        // The version comes from the file name alone, not from the zip's contents; when the
        // pattern finds none, the same fallback resource as GetLatestVersionAsync is used.
        return RegexPatterns.PackageVersion(Path.GetFileName(packagePath)) ?? StringResources.Get(1288275671);
    }
}
