using System;
using SocialModule;
using UnityEngine;

/// <summary>
/// One row of a small leaderboard: who, where they stand, their score, and the message its button
/// sends them (actionOverride replaces the sending).
/// </summary>
public class MiniScoreData
{
    public string name;
    public ISocialUser person;
    public int position;
    public float score;
    public Sprite spriteOverride;
    public string messageType;
    public Action<string> actionOverride;
}
