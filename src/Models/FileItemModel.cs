/*
 * Data-transfer shapes for JSON exchanged with the server: release listings with their latest
 * change log, download records listing files with size and modification time, and a login token.
 * ReleaseEntry and ChangeLogEntry feed ProductCatalog.LoadReleasesAsync, which copies selected
 * fields into catalog entries and builds a dotted version string from the change log's three
 * numbers. Token maps to the JSON key "token" through its attribute; the other members carry no
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public sealed class DownloadInfo
{
    public string? local_path { get; set; }
    public long FileSize { get; set; }
    public string? LastModified { get; set; }
}

public sealed class ReleaseEntry
{
    public int Id { get; set; }
    /// <summary>
    /// Nullable. When it is absent, LoadReleasesAsync leaves an entry's change log and version
    /// fields untouched.
    /// </summary>
    public ChangeLogEntry? LatestChangeLog { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime UpdatedAt { get; set; }
    public string? ProductName { get; set; }
    public bool IsPublic { get; set; }
    public bool IsRequired { get; set; }
    public string? InstallerFileName { get; set; }
    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public string? InstallPath { get; set; }
    public string? ExecutableName { get; set; }
    public string? IconUrl { get; set; }
    public string? Category { get; set; }
    public string? Publisher { get; set; }
    public string? Website { get; set; }
    public string? Tags { get; set; }
    public string? MinimumVersion { get; set; }
    public string? Notes { get; set; }
    public string? ThumbnailUrl { get; set; }
    public ReleaseVersion? Version { get; set; }
    public string? Status { get; set; }
}

public sealed class ReleaseVersion
{
    public int Major { get; set; }
    public int Minor { get; set; }
    public int Patch { get; set; }
}

public sealed class ChangeLogEntry
{
    public string? ChangeLog { get; set; }
    public DateTime ReleaseDate { get; set; }
    public int MajorVersion { get; set; }
    public int MinorVersion { get; set; }
    public int PatchVersion { get; set; }
}

public sealed class Record
{
    public string? version { get; set; }
    public bool allow_partial_update { get; set; }
    /// <summary>
    /// Starts as an empty list, so a payload without content yields no files rather than null.
    /// </summary>
    public List<DownloadInfo> content { get; set; } = new List<DownloadInfo>();
}

public sealed class LoginResult
{
    [JsonPropertyName("token")]
    public string? Token { get; set; }
}
