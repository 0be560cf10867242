using System;

/// <summary>
/// The "result_packet" of every server answer; status 0 means success.
/// </summary>
[Serializable]
public class ServerResult
{
    public int status;
}
