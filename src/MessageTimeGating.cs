using System;
using UnityEngine;

/// <summary>
/// Limits each kind of message to one per friend per day; the send times are kept in PlayerPrefs.
/// </summary>
public static class MessageTimeGating
{
    private const string _PPREF_SENT = "ppMessageSent_{0}_{1}";
    private static readonly TimeSpan _gate = TimeSpan.FromDays(1);

    public static bool CanSendMessage(string id, string messageType)
    {
        string sent = PlayerPrefs.GetString(string.Format(_PPREF_SENT, messageType, id), string.Empty);
        if (sent.Length == 0)
        {
            return true;
        }
        return DateTime.UtcNow - new DateTime(long.Parse(sent), DateTimeKind.Utc) >= _gate;
    }

    public static void MessageSent(string id, string messageType)
    {
        PlayerPrefs.SetString(string.Format(_PPREF_SENT, messageType, id), DateTime.UtcNow.Ticks.ToString());
    }
}
