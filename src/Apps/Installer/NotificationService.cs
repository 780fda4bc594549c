using System;
using Downloader.Ui;

public sealed class NotificationService
{
    private static readonly NotificationService instance = new NotificationService();
    private Action<StatusMessage>? subscribers;

    public static NotificationService GetInstance()
    {
        return instance;
    }

    public void Subscribe(Action<StatusMessage> subscriber)
    {
        subscribers += subscriber;
    }

    public void Show(string message, MessageSeverity severity, TimeSpan? duration = null)
    {
        StatusMessage status = new StatusMessage { Message = message, Severity = severity };
        if (duration.HasValue)
        {
            status.Duration = duration.Value;
        }
        subscribers?.Invoke(status);
    }
}
