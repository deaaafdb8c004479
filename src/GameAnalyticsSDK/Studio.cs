/*
 * Holds studio and game records, each game with its keys, and builds display-name arrays from
 * them. Each entry gets one more trailing space than the entry before it, so entries stay distinct
 * even when names repeat.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK.MiniJSON;

namespace GameAnalyticsSDK {
	public class Studio {

		public Studio(string name, string id, List<Game> games) {
			Name = name;
			ID = id;
			Games = games;
		}

		public string Name { get; private set; }
		public string ID   { get; private set; }

		public List<Game> Games { get; private set; }

		public static string[] GetStudioNames(List<Studio> studios, bool addFirstEmpty = true) {
			if (studios == null)
				return new string[]{"-"};

			if (addFirstEmpty)
			{
				var names = new string[studios.Count+1];
				names[0] = "-";

				// Studios "A" and "A" give "-", "A", "A ". With addFirstEmpty set, studio i sits
				// at position i+1.
				string invisChar = string.Empty;
				for (int i=0; i < studios.Count; i++)
				{
					names[i+1] = studios[i].Name + invisChar;
					invisChar += " ";
				}

				return names;	
			}
			else
			{
				var names = new string[studios.Count];
				string invisChar = string.Empty;
				for (int i=0; i < studios.Count; i++)
				{
					names[i] = studios[i].Name + invisChar;
					invisChar += " ";
				}

				return names;		
			}
		}

		public static string[] GetGameNames(int index, List<Studio> studios) {
			// index must be a valid position in studios. A null list or a null game list gives
			// just "-". Otherwise game i sits at position i+1.
			if (studios == null || studios[index].Games == null)
				return new string[]{"-"};
			
			var names = new string[studios[index].Games.Count+1];
			names[0] = "-";
			string invisChar = string.Empty;
			for (int i=0; i < studios[index].Games.Count; i++)
			{
				names[i+1] = studios[index].Games[i].Name + invisChar;
				invisChar += " ";
			}
			
			return names;	
		}	
	}


	public class Game {

		public Game(string name, int id, string gameKey, string secretKey) {
			Name = name;
			ID = id;

			GameKey = gameKey;
			SecretKey = secretKey;
		}

		public string Name { get; private set; }
		public int ID  { get; private set; }

		public string GameKey  { get; private set; }
		public string SecretKey { get; private set; }
	}
}
