using System;
using Downloader.Ui;

public sealed class StatusMessage
{
    private string message;
    private TimeSpan duration = TimeSpan.FromSeconds(3.0);
    private MessageSeverity severity;

    public string Message
    {
        get
        {
            return this.message;
        }
        set
        {
            this.message = value;
        }
    }

    public MessageSeverity Severity
    {
        get
        {
            return this.severity;
        }
        set
        {
            this.severity = value;
        }
    }

    public TimeSpan Duration
    {
        get
        {
            return this.duration;
        }
        set
        {
            this.duration = value;
        }
    }
}
