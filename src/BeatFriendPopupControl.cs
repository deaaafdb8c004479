/*
 * Shows a popup after the player's score on a level passes one or more friends' scores. SetUp
 * fills in the player's avatar, name and score, and takes the first overtaken friend as the one to
 * name. It fetches that friend's picture asynchronously, and it builds the mini score panel only
 * when the social service is logged in. LetThemKnow posts to that friend and then sends a
 * "Challenge" message carrying the serialized level data. SendToAll sends the same challenge to
 * each still-enabled panel entry other than the signed-in user. SetUp must run before any button
 * is used, because the buttons and Close read _data and _replacedFriend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SocialModule;

public class BeatFriendPopupControl : AnimatedPopupControl
{
	[Header("Avatars")]
	[SerializeField]
	private Image _friendImage;
	[SerializeField]
	private Image _playerImage;
	
	[Header("Names")]
	[SerializeField]
	private Text _friendName;
	[SerializeField]
	private Text _playerName;

	[Header("Scores")]
	[SerializeField]
	private Text _friendScore;
	[SerializeField]
	private Text _playerScore;

	[SerializeField]
	[Header("Social Panel")]
	private MiniScorePanel _scorePanel;

	[Header("Buttons")]
	[SerializeField]
	private GameObject _letThemKnow;
	[SerializeField]
	private Button _sendToAll;
	[SerializeField]
	private GameObject _continue;

	/// <summary>
	/// First entry of data.overtakenFriends; it is the target of LetThemKnow and the friend shown
	/// in the name, score and avatar fields.
	/// </summary>
	private ISocialPlayer _replacedFriend;
	private BeatFriendData _data;

	/// <summary>
	/// Stays null unless DisplaySocial ran while logged in, and SendToAll does nothing while it is
	/// null.
	/// </summary>
	private List<MiniScoreControl> _miniScores;

	#region Interaction

	public void LetThemKnow()
	{
		// The id is read once so the post and the later challenge go to the same user.
		string toId = _replacedFriend.User.Id;
		string linkName = I2.Loc.ScriptLocalization.Get("FBPOPUP_LinkName");
		string linkDescription = I2.Loc.ScriptLocalization.Get("FBPOPUP_LinkDescription");
		string linkPicture = "http://i.imgur.com/ZSjOcwL.png";
		// The callback never reads result, so the buttons swap and the challenge is sent whatever
		// the post's outcome.
		SocialNetwork.Service.Post(toId, string.Empty, linkName, string.Empty, linkDescription, linkPicture, string.Empty, string.Empty, string.Empty, string.Empty, null, result =>
			{
				// A popup closed meanwhile has no buttons left to swap; the challenge still goes.
				if(this != null)
					SwapSocialButtons();
				SendChallengeMessage(toId);
			});
	}

	/// <summary>
	/// Hiding the let-them-know button stops the post from being repeated from this popup.
	/// </summary>
	private void SwapSocialButtons()
	{
		_letThemKnow.SetActive(false);
		_continue.SetActive(true);
	}

	private void SendChallengeMessage(string id)
	{
		// The sent popup appears only when the send reports success; a failed send shows nothing.
		SocialConduit.SendMessage(id, GetChallengeMessage(), sent =>
			{
				if(sent)
				{
					MessageSentPopup();
				}
			});
	}

	private ParseModule.LocalData.Message GetChallengeMessage()
	{
		// The type string matches the messageType given to every panel entry, and the payload is
		// the level data serialized by FileIO.
		return new ParseModule.LocalData.Message("Challenge", FileIO.Serialize(_data.levelData));
	}

	#endregion
	
	#region Setup

	public void SetUp(BeatFriendData data)
	{
		// Assign Sprites
		_playerImage.sprite = SpriteTools.SpriteFromTexture(data.player.User.Avatar);

		// Assign Text
		_playerName.text = data.player.User.Name;

		// Assign scores
		_playerScore.text = data.player.GetLevelScore(data.levelData).ToString();

		// Needs at least one overtaken friend; an empty list makes index 0 throw here.
		_replacedFriend = data.overtakenFriends[0];

		// Stored before DisplaySocial, which reads _data for the panel entries.
		_data = data;

		// Get picture
		SocialNetwork.Service.RetrieveProfilePicture(_replacedFriend.User.Id, (result, picture) =>
			{
				// On failure the friend keeps whatever sprite the prefab had; a popup closed
				// meanwhile is gone.
				if(result.Succeeded && this != null)
				{
					_friendImage.sprite = SpriteTools.SpriteFromTexture(picture);
				}
			});

		// Friend details
		_friendName.text = _replacedFriend.User.Name;
		// Both scores come from the same level data, so the two labels compare like with like.
		_friendScore.text = _replacedFriend.GetLevelScore(data.levelData).ToString();

		// Disable Social if player not logged in with Facebook
		DisplaySocial();
		AudioPool.Instance.PlaySound(Audio.GetClip("beatAFriend"));
	}

	/// <summary>
	/// Maps each player to its User in the same order; for example, three friends give a
	/// three-element array.
	/// </summary>
	private ISocialUser[] GetFriendsAsFBUsers(System.Collections.Generic.List<ISocialPlayer> friends)
	{
		ISocialUser[] output = new ISocialUser[friends.Count];

		for(int i = 0; i < output.Length; i++)
		{
			output[i] = friends[i].User;
		}

		Debug.Log("You Overtook " + output.Length + " friends");
		return output;
	}

	#endregion

	#region Buttons

	public override void Close()
	{
		// A close during the open or close animation is dropped, as the base drops it.
		if(IsAnimating)
			return;

		base.Close();
		// Runs after the base close, sending the player back to the map for the level just played.
		LevelEndNavigation.MapReturn(_data.levelData);
	}

	public void SendToAll()
	{
		if(_miniScores == null)
			return;

		List<string> recipients = new List<string>();

		for(int i = 0; i < _miniScores.Count; i++)
		{
			// Skips the entry whose id is the signed-in user's id, and any entry already disabled,
			// so a repeated press challenges no one twice.
			if(_miniScores[i].Data.person.Id != SocialNetwork.Service.UserId && _miniScores[i].Interactable)
			{
				recipients.Add(_miniScores[i].Data.person.Id);
				// Each chosen entry is disabled before the send, whether or not the send later
				// succeeds.
				_miniScores[i].Interactable = false;
			}
		}

		if(recipients.Count == 0)
		{
			return;
		}

		if(recipients.Count == 1)
		{
			// A single recipient goes through SendChallengeMessage, which leaves the send-to-all
			// button enabled.
			SendChallengeMessage(recipients[0]);
			return;
		}

		SocialConduit.SendMessages(recipients, GetChallengeMessage(), sent =>
			{
				if(sent)
				{
					MessageSentPopup();
				}

				// Gameobject has been destroyed
				if (this == null)
					return;
				
				// After a batch send the button is disabled whatever the result.
				_sendToAll.interactable = false;
			});
	}

	#endregion
	
	#region Helpers

	private string FirstName(string name)
	{
		// "Ann Lee" gives "Ann"; a name with no space comes back whole.
		return name.Split(' ')[0];
	}

	private void DisplaySocial()
	{
		if(_scorePanel == null)
			return;
		
		if(SocialNetwork.Service.IsLoggedIn)
		{
			// The controls Init returns are kept so SendToAll can read and disable each entry.
			_miniScores = _scorePanel.Init(GenerateMiniScores(_data.overtakenFriends, _data.levelData));
		}
		else
		{
			// The cast picks the Init overload that takes a MiniScoreData list; _miniScores stays
			// null in this branch.
			_scorePanel.Init((List<MiniScoreData>)null);
		}
	}

	private List<MiniScoreData> GenerateMiniScores(List<ISocialPlayer> overtakenFriends, LevelData level)
	{
		// Loaded once per call and shared by every entry.
		Sprite challengeIcon = Resources.Load<Sprite>("ChallengeIcon");

		List<MiniScoreData> output = new List<MiniScoreData>();
		// The player is position 1 and the friends follow from 2, so two overtaken friends give
		// positions 1, 2 and 3.
		output.Add(MiniScoreFromFriend(SocialConduit.Player, 1, level, challengeIcon));

		for(int i = 0; i < overtakenFriends.Count; i++)
		{
			output.Add(MiniScoreFromFriend(overtakenFriends[i], i + 2, level, challengeIcon));
		}

		return output;
	}

	/// <summary>
	/// actionOverride is bound to SendChallengeMessage, so an entry's own action sends the same
	/// challenge that LetThemKnow sends.
	/// </summary>
	private MiniScoreData MiniScoreFromFriend(ISocialPlayer player, int pos, LevelData level, Sprite challengeIcon)
	{
		return new MiniScoreData()
		{
			name = FirstName(player.User.Name),
			person = player.User,
			position = pos,
			score = player.GetLevelScore(level),
			spriteOverride = challengeIcon,
			messageType = "Challenge",
			actionOverride = SendChallengeMessage
		};
	}

	private void MessageSentPopup()
	{
		// Both the title and the body text are localized.
		UserInterface.System.PopupMachine.Spawn(new GenericTextPopup(I2.Loc.ScriptLocalization.Get("BEATF_Success"), I2.Loc.ScriptLocalization.Get("MSGSENT_Challenge")), true);
	}

	#endregion
}
