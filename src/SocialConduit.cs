using System;
using System.Collections.Generic;
using System.Linq;
using ParseModule;
using ParseModule.LocalData;
using SocialModule;
using UnityEngine;

/// <summary>
/// Joins the social network to the game server: the player and friends with their scores, and the
/// messages (lives, requests, challenges) sent between them. Received messages are kept on disk
/// until they are accepted.
/// </summary>
public static class SocialConduit
{
    private const string _MESSAGES_FILE = "Messages";

    private static List<Message> _messages;
    private static string _messagesFolder;
    private static readonly Dictionary<string, List<List<List<float>>>> _friendScores = new Dictionary<string, List<List<List<float>>>>();

    /// <summary>
    /// Seconds since startup of the last message poll; below 0 before the first.
    /// </summary>
    public static int LastMessageCheck = -1;

    public static int MessageCount
    {
        get { return Messages.Count; }
    }

    public static ISocialPlayer Player
    {
        get
        {
            var user = new SocialUser(SocialNetwork.Service.UserId, UserController.LocalUser.Username);
            return new SocialPlayer(user, UserController.LocalUser.GameState.Scores);
        }
    }

    /// <summary>
    /// The network's friends, with the scores last retrieved for them.
    /// </summary>
    public static List<ISocialPlayer> Friends
    {
        get
        {
            var friends = new List<ISocialPlayer>();
            foreach (ISocialUser user in SocialNetwork.Service.Friends)
            {
                List<List<List<float>>> scores;
                _friendScores.TryGetValue(user.Id, out scores);
                friends.Add(new SocialPlayer(user, scores));
            }
            return friends;
        }
    }

    /// <summary>
    /// Each message kept, with the friend who sent it when they are among the friends.
    /// </summary>
    public static List<LinkedMessage> LinkedMessages
    {
        get
        {
            ISocialUser[] friends = SocialNetwork.Service.Friends;
            return Messages.Select(m => new LinkedMessage(m, friends.FirstOrDefault(f => f.Id == m.senderId))).ToList();
        }
    }

    /// <summary>
    /// Read from the player's data folder on first use, and again if that folder changes.
    /// </summary>
    private static List<Message> Messages
    {
        get
        {
            if (_messages == null || _messagesFolder != Application.persistentDataPath)
            {
                _messagesFolder = Application.persistentDataPath;
                _messages = FileIO.FileExists(_MESSAGES_FILE)
                    ? FileIO.Deserialize<List<Message>>(FileIO.ReadFromDisk<byte[]>(_MESSAGES_FILE))
                    : new List<Message>();
            }
            return _messages;
        }
    }

    public static void Init(Action<Result> callback)
    {
        SocialNetwork.Service.Init(callback);
    }

    public static void SendMessage(string id, Message message, Action<bool> onSent = null)
    {
        SendMessages(new List<string> { id }, message, onSent);
    }

    /// <summary>
    /// The server delivers the message to each friend; onSent tells whether it took it.
    /// </summary>
    public static void SendMessages(List<string> ids, Message message, Action<bool> onSent = null)
    {
        var parameters = new Dictionary<string, object>
        {
            { "sender", SocialNetwork.Service.UserId },
            { "recipients", ids },
            { "message", FileIO.Serialize(message) }
        };
        Server.CloudCall("sendMessages", parameters, result =>
        {
            if (onSent != null)
            {
                onSent(result.isSuccessful);
            }
        });
    }

    /// <summary>
    /// Fetches the messages waiting on the server and keeps them; callback gets the count kept.
    /// </summary>
    public static void RetrieveMessages(Action<int> callback)
    {
        LastMessageCheck = (int)Time.realtimeSinceStartup;
        var parameters = new Dictionary<string, object> { { "recipient", SocialNetwork.Service.UserId } };
        Server.CloudCall<IList<object>>("retrieveMessages", parameters, (result, received) =>
        {
            if (result.isSuccessful)
            {
                foreach (object message in received)
                {
                    Messages.Add(FileIO.Deserialize<Message>((string)message));
                }
                SaveMessages();
            }
            callback(MessageCount);
        });
    }

    public static void RemoveMessage(Message message)
    {
        Messages.Remove(message);
        SaveMessages();
    }

    /// <summary>
    /// Keeps the messages given, adding those not kept already.
    /// </summary>
    public static void ReturnRetainedMessages(List<Message> messages)
    {
        foreach (Message message in messages)
        {
            if (!Messages.Contains(message))
            {
                Messages.Add(message);
            }
        }
        SaveMessages();
    }

    /// <summary>
    /// Fetches the friends' scores from the server; on failure the friends come back with the scores
    /// last known.
    /// </summary>
    public static void RetrieveLevelScores(LevelData level, Action<List<ISocialPlayer>> callback)
    {
        var parameters = new Dictionary<string, object>
        {
            { "friends", SocialNetwork.Service.Friends.Select(f => f.Id).ToList() }
        };
        Server.CloudCall<string>("friendScores", parameters, (result, json) =>
        {
            if (result.isSuccessful)
            {
                foreach (var pair in FileIO.Deserialize<Dictionary<string, List<List<List<float>>>>>(json))
                {
                    _friendScores[pair.Key] = pair.Value;
                }
            }
            callback(Friends);
        });
    }

    /// <summary>
    /// The player and the friends, best score first, numbered from 1; a friend with the same score
    /// as the player stays above them. Each row's button sends a life.
    /// </summary>
    public static List<MiniScoreData> FormatHighscores(LevelData level, List<ISocialPlayer> friends)
    {
        var players = new List<ISocialPlayer>(friends);
        players.Add(Player);

        List<ISocialPlayer> ordered = players.OrderByDescending(p => p.GetLevelScore(level)).ToList();
        var output = new List<MiniScoreData>();
        for (int i = 0; i < ordered.Count; i++)
        {
            output.Add(new MiniScoreData
            {
                name = (ordered[i].User.Name ?? string.Empty).Split(' ')[0],
                person = ordered[i].User,
                position = i + 1,
                score = ordered[i].GetLevelScore(level),
                messageType = "Life"
            });
        }
        return output;
    }

    public static void Logout()
    {
        SocialNetwork.Service.Logout();
        _friendScores.Clear();
        LastMessageCheck = -1;
    }

    private static void SaveMessages()
    {
        FileIO.WriteToDisk(FileIO.Serialize(Messages), _MESSAGES_FILE);
    }
}
