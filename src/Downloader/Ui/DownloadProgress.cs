/*
 * Holds one shared progress state for data binding, reached through Instance, and lets any thread
 * update it. Every public update applies its changes on the WPF application dispatcher and does
 * nothing when there is no current Application. Each property's private setter raises
 * PropertyChanged only when the value really changes. UpdateDownloadStatus switches to download
 * mode and feeds UpdateSpeedEstimate, which keeps the last byte count and sample time between
 * calls to derive speed and remaining time. Hide and Finish clear visibility, the file-operation
 * flag and the stored status.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Downloader.Ui;

public sealed class DownloadProgress : INotifyPropertyChanged
{
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		private set
		{
			if (isVisible != value)
			{
				isVisible = value;
				RaisePropertyChanged(StringResources.Get(1288284715));
			}
		}
	}

	public double ProgressValue
	{
		get
		{
			return progressValue;
		}
		private set
		{
			// Doubles count as changed only when they differ by more than 0.001, so repeated
			// near-identical values raise no PropertyChanged.
			if (Math.Abs(progressValue - value) > 0.001)
			{
				progressValue = value;
				RaisePropertyChanged(StringResources.Get(1288284891));
			}
		}
	}

	public double MaxValue
	{
		get
		{
			return maxValue;
		}
		private set
		{
			if (Math.Abs(maxValue - value) > 0.001)
			{
				maxValue = value;
				RaisePropertyChanged(StringResources.Get(1288284871));
			}
		}
	}

	public string ProgressText
	{
		get
		{
			return progressText;
		}
		private set
		{
			if (this.progressText != value)
			{
				this.progressText = value;
				RaisePropertyChanged(StringResources.Get(1288284918));
			}
		}
	}

	public bool IsIndeterminate
	{
		get
		{
			return isIndeterminate;
		}
		private set
		{
			if (isIndeterminate != value)
			{
				isIndeterminate = value;
				RaisePropertyChanged(StringResources.Get(1288284901));
			}
		}
	}

	public string DownloadSpeed
	{
		get
		{
			return downloadSpeed;
		}
		private set
		{
			if (downloadSpeed != value)
			{
				downloadSpeed = value;
				RaisePropertyChanged(StringResources.Get(1288284815));
			}
		}
	}

	public string EstimatedTime
	{
		get
		{
			return estimatedTime;
		}
		private set
		{
			if (estimatedTime != value)
			{
				estimatedTime = value;
				RaisePropertyChanged(StringResources.Get(1288284859));
			}
		}
	}

	public bool IsDownloadMode
	{
		get
		{
			return isDownloadMode;
		}
		private set
		{
			if (isDownloadMode != value)
			{
				isDownloadMode = value;
				RaisePropertyChanged(StringResources.Get(1288284839));
			}
		}
	}

	public bool IsFileOperationInProgress
	{
		get
		{
			return isFileOperationInProgress;
		}
		private set
		{
			if (isFileOperationInProgress != value)
			{
				isFileOperationInProgress = value;
				RaisePropertyChanged(StringResources.Get(1288284496));
			}
		}
	}

	/// <summary>
	/// The Lazy field below creates the object on first access, and every caller shares it.
	/// </summary>
	public static DownloadProgress Instance => instance.Value;

	public void UpdateProgress(string text, double current, double total)
	{
		// Invoke blocks the caller until the UI thread has run the delegate; a call made on the UI
		// thread runs directly.
		Application.Current?.Dispatcher.Invoke(delegate
		{
			ProgressText = text;
			ProgressValue = current;
			MaxValue = total;
			// Exactly zero progress shows an indeterminate bar, since there is nothing yet to
			// measure against the total.
			IsIndeterminate = (current == 0.0);
			IsVisible = true;
			IsDownloadMode = false;
			IsFileOperationInProgress = false;
		});
	}

	public void UpdateDownloadStatus(string fileName, long bytesReceived, long totalBytes, string status)
	{
		Application.Current?.Dispatcher.Invoke(delegate
		{
			currentStatus = status;
			ProgressText = fileName;
			ProgressValue = bytesReceived;
			MaxValue = totalBytes;
			IsIndeterminate = (bytesReceived == 0);
			IsVisible = true;
			IsDownloadMode = true;
			IsFileOperationInProgress = false;
			UpdateSpeedEstimate(bytesReceived, totalBytes);
		});
	}

	/// <summary>
	/// Only the text and the file-operation flag change; value, maximum and visibility keep what
	/// the last update set.
	/// </summary>
	public void UpdateStatusText(string message)
	{
		Application.Current?.Dispatcher.Invoke(delegate
		{
			ProgressText = message;
			IsFileOperationInProgress = true;
		});
	}

	public void UpdateProgressText(double progress, string text)
	{
		Application.Current?.Dispatcher.Invoke(delegate
		{
			ProgressValue = progress;
			ProgressText = text;
		});
	}

	public void UpdateSpeed(long bytes, string text)
	{
		Application.Current?.Dispatcher.Invoke(delegate
		{
			ProgressText = text;
			// Remaining time is measured against the current MaxValue, so it is meaningful only
			// after a call that set the total in bytes.
			UpdateSpeedEstimate(bytes, (long)MaxValue);
		});
	}

	public void SetVisibility(bool visible)
	{
		Application.Current?.Dispatcher.Invoke(delegate
		{
			IsVisible = visible;
		});
	}

	public void Hide()
	{
		Application.Current?.Dispatcher.Invoke(ResetAfterHide);
	}

	public void Finish()
	{
		Application.Current?.Dispatcher.Invoke(ResetAfterFinish);
	}

	public void FinishWithMessage(string message)
	{
		// Resets the bar to 0 of 100 and shows the message, leaving visibility and mode as they
		// were.
		Application.Current?.Dispatcher.Invoke(delegate
		{
			ProgressValue = 0.0;
			MaxValue = 100.0;
			ProgressText = message;
			IsIndeterminate = false;
		});
	}

	/// <summary>
	/// Derives bytes per second from the bytes and time since the last accepted sample, then
	/// formats speed and remaining time.
	/// </summary>
	private void UpdateSpeedEstimate(long bytesReceived, long totalBytes)
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = now - lastSpeedUpdate;
		// A sample is accepted only after at least half a second and with more bytes than the
		// baseline; this keeps the rate from jumping over very short intervals. A new download
		// whose count starts below the baseline gets no estimate until it passes it.
		if (!(timeSpan.TotalSeconds < 0.5) && bytesReceived > lastBytesReceived)
		{
			// Example: 3,145,728 new bytes over 1.5 s give 2,097,152 bytes/s, which meets the
			// first threshold and shows as 2 with its suffix.
			double bytesPerSecond = (double)(bytesReceived - lastBytesReceived) / timeSpan.TotalSeconds;
			if (bytesPerSecond >= 1048576.0)
			{
				DownloadSpeed = (bytesPerSecond / 1048576.0).ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277032);
			}
			else if (bytesPerSecond >= 1024.0)
			{
				DownloadSpeed = (bytesPerSecond / 1024.0).ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277212);
			}
			else
			{
				DownloadSpeed = bytesPerSecond.ToString(StringResources.Get(1288277200)) + StringResources.Get(1288277193);
			}
			// Remaining time needs a positive rate and outstanding bytes; once received reaches
			// the total, the fixed finished text is shown.
			if (bytesPerSecond > 0.0 && bytesReceived < totalBytes)
			{
				double secondsLeft = (double)(totalBytes - bytesReceived) / bytesPerSecond;
				if (secondsLeft >= 3600.0)
				{
					// Example: 3,725 s left gives 1 hour with 125 s over, which is 2 minutes; 125
					// s left would take the next branch as 2 minutes 5 seconds.
					int hours = (int)(secondsLeft / 3600.0);
					int minutes = (int)(secondsLeft % 3600.0 / 60.0);
					EstimatedTime = hours + StringResources.Get(1288284528) + minutes + StringResources.Get(1288284521);
				}
				else if (secondsLeft >= 60.0)
				{
					int minutes = (int)(secondsLeft / 60.0);
					int seconds = (int)(secondsLeft % 60.0);
					EstimatedTime = minutes + StringResources.Get(1288284439) + seconds + StringResources.Get(1288284428);
				}
				else
				{
					EstimatedTime = secondsLeft.ToString(StringResources.Get(1288277200)) + StringResources.Get(1288284428);
				}
			}
			else if (bytesReceived >= totalBytes)
			{
				EstimatedTime = StringResources.Get(1288284474);
			}
			lastBytesReceived = bytesReceived;
			lastSpeedUpdate = now;
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected void RaisePropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	private void ResetAfterHide()
	{
		IsVisible = false;
		IsFileOperationInProgress = false;
		currentStatus = string.Empty;
	}

	private void ResetAfterFinish()
	{
		IsVisible = false;
		IsFileOperationInProgress = false;
		currentStatus = string.Empty;
	}

	private bool isVisible;

	private double progressValue;

	private double maxValue = 100.0;

	private string progressText = string.Empty;

	private bool isIndeterminate;

	private string downloadSpeed = string.Empty;

	private string estimatedTime = string.Empty;

	private DateTime startTime = DateTime.Now;

	private DateTime lastSpeedUpdate = DateTime.Now;

	private long lastBytesReceived;

	private bool isDownloadMode;

	private bool isFileOperationInProgress;

	private string currentStatus = string.Empty;

	/// <summary>
	/// Lazy with its default thread safety builds the instance only once, even if several threads
	/// read Instance at the same moment.
	/// </summary>
	private static readonly Lazy<DownloadProgress> instance = new Lazy<DownloadProgress>(() => new DownloadProgress());
}
