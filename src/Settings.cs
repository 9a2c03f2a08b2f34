/*
 * Holds game configuration as public fields, mostly strings, which JsonUtility can serialize and
 * which typed properties parse on every read. List properties split comma-separated text, and pair
 * properties split each entry again on a colon. Each read re-parses the text and allocates a new
 * collection. Some getters return null when the source is null or an entry fails to parse. Others
 * let int.Parse or bool.Parse exceptions reach the caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Settings {

	public string assets_url;

	/// <summary>
	/// Parses assets as "name:version" entries; for example "lobby:3,table:7" gives
	/// ("lobby",3),("table",7). Any entry without a colon or with a non-numeric version makes the
	/// whole result null, not partial. An empty string also gives null, because its single entry
	/// has no second part.
	/// </summary>
	public List<KeyValuePair<string, int>> roomAssetVersions {
		get {
			try {
				if (assets == null)
					return null;
				List<KeyValuePair<string, int>> results = new List<KeyValuePair<string, int>> ();
				string[] values = assets.Split (new char[]{ ',' });
				foreach (string item in values) {
					string[] parts = item.Split (new char[]{ ':' });
					results.Add (new KeyValuePair<string, int> (parts [0], int.Parse (parts [1])));
				}
				return results;
			} catch (Exception ex) {
				return null;
			}
		}
	}

	public string assets;

	public string sv;
	public string ads_bonus;
	public int dailybonus_fb;
	public string dailybonus_m;
	public string levels;
	public string milestones;
	public string season_rewards;
	public string rank_unlock;
	

	public string lastUpdate = string.Empty;

	/// <summary>
	/// Has no null check and no catch, so a null levels string or a non-numeric entry throws to the
	/// caller.
	/// </summary>
	public List<int> Levels {
		get {
			List<int> result = new List<int> ();
			string[] values = levels.Split (new char[]{ ',' });
			foreach (string item in values) {
				result.Add (int.Parse (item));
			}
			return result;
		}
	}

	/// <summary>
	/// Returns null only when dailybonus_m is null; for example "1,2,3" gives [1,2,3].
	/// </summary>
	public List<int> dailybonus_multipliers {
		get {
			if (dailybonus_m == null)
				return null;
			List<int> result = new List<int> ();
			string[] values = dailybonus_m.Split (new char[]{ ',' });
			foreach (string item in values) {
				result.Add (int.Parse (item));
			}
			return result;
		}
	}

	/// <summary>
	/// Uses the same "a:b" format as roomAssetVersions, but both sides are ints; any bad entry
	/// makes the result null.
	/// </summary>
	public List<KeyValuePair<int,int>> Milestones {
		get {
			try {
				if (milestones == null)
					return null;
				List<KeyValuePair<int,int>> result = new List<KeyValuePair<int, int>> ();
				string[] values = milestones.Split (new char[]{ ',' });
				foreach (string item in values) {
					string[] parts = item.Split (new char[]{ ':' });
					result.Add (new KeyValuePair<int, int> (int.Parse (parts [0]), int.Parse (parts [1])));
				}
				return result;
			} catch (Exception ex) {
				return null;
			}
		}
	}

	/// <summary>
	/// Uses the same format as Milestones but has no catch, so a bad entry throws instead of
	/// returning null.
	/// </summary>
	public List<KeyValuePair<int,int>> SeasonRewards {
		get {
			if (season_rewards == null)
				return null;
			List<KeyValuePair<int,int>> result = new List<KeyValuePair<int, int>> ();
			string[] values = season_rewards.Split (new char[]{ ',' });
			foreach (string item in values) {
				string[] parts = item.Split (new char[]{ ':' });
				result.Add (new KeyValuePair<int, int> (int.Parse (parts [0]), int.Parse (parts [1])));
			}
			return result;
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated key such as "gold:1,gold:2", and a null rank_unlock
	/// throws as well.
	/// </summary>
	public Dictionary<string, int> RankUnlocks {
		get {
			Dictionary<string, int> result = new Dictionary<string, int> ();
			string[] values = rank_unlock.Split (new char[]{ ',' });
			foreach (string item in values) {
				string[] parts = item.Split (new char[]{ ':' });
				result.Add (parts [0], int.Parse (parts [1]));
			}
			return result;
		}
	}


	public string ip = "server.gameserver.example";
	public string port = "80";
	public string zone = "TavlaZone";
	public string httpPort = "8080";
	public string useBlueBox = "false";
	public string blueBoxPollingRate = "500";
	public string debug = "false";
	public string shareButton = "true";
	public string idleTime = "100";
	public string[] tournaments = new string[]{ };
	public string tournament_msg_en = string.Empty;
	public string tournament_msg_tr = string.Empty;

	public string timera = "12";

	public string timerb = "90";

	public string tregbefore = "10";

	public string pingpong = "9";

	public string updateinterval = "1";

	public int UpdateInterval {
		get {
			return int.Parse (updateinterval);
		}
	}

	/// <summary>
	/// Has a lowercase name and does not override ToString. JsonUtility writes public fields only,
	/// so none of the parsed properties appear in the output.
	/// </summary>
	public string toString ()
	{
		return JsonUtility.ToJson (this);
	}

	public int PingPongCheckInterval {
		get {
			return int.Parse (pingpong);
		}
	}

	/// <summary>
	/// Falls back to the current local time when lastUpdate fails to parse, as with the initial
	/// empty string. It then writes the value back, so later reads return that same time.
	/// </summary>
	public DateTime LastUpdate {
		get {
			DateTime dt = DateTime.Now;
			try {
				dt = DateTime.Parse (lastUpdate);
			} catch (Exception ex) {
			}
			lastUpdate = dt.ToString ();
			return dt;
		}
	}

	/// <summary>
	/// Reads Vars.Instance.defhamleA, not the timera field.
	/// </summary>
	public int TimerA {
		get {
			return Vars.Instance.defhamleA;
		}
	}
	
	public int TimerB {
		get {
			return Vars.Instance.defhamleB;
		}
	}

	public string TournamentMessage_EN {
		get {
			return tournament_msg_en;
		}
	}

	/// <summary>
	/// Any language other than tr gets the English message.
	/// </summary>
	public string tournamentAlarmMessage {
		get {
			if(LocalizedString.defaultLanguage == LocalizedString.Languages.en)
				return tournament_msg_en;
			else if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
				return tournament_msg_tr;
			else
				return tournament_msg_en;
		}
	}

	public string TournamentMessage_TR {
		get {
			return tournament_msg_tr;
		}
	}
	
	/// <summary>
	/// Copies the array, so callers can change the result without touching tournaments.
	/// </summary>
	public string[] TournamentDateStrings {
		get {
			string[] results = new string[tournaments.Length];
			for (int i = 0; i < tournaments.Length; i++) {
				results [i] = tournaments [i];
			}
			return results;
		}
	}

	/// <summary>
	/// When parsing an entry throws, the list keeps only the dates parsed before that entry.
	/// </summary>
	public List<DateTime> TournamentDates {
		get {
			List<DateTime> results = new List<DateTime> ();
			try {
				foreach (string item in tournaments) {
					DateTime dt = Utils.DateParse_ServerTime (item);
					results.Add (dt);
				}
			} catch (Exception ex) {
			}
			return results;
		}
	}

	public int IdleTime {
		get {
			return int.Parse (idleTime);
		}
	}

	public bool EnableShareButton {
		get {
			return bool.Parse (shareButton);
		}
	}

	public int BlueBoxPollingRate {
		get {
			return int.Parse (blueBoxPollingRate);
		}
	}

	public bool UseBlueBox {
		get {
			return bool.Parse (useBlueBox);
		}
	}

	public bool Debug {
		get {
			return bool.Parse (debug);
		}
	}

	public int HttpPort {
		get {
			return int.Parse (httpPort);
		}
	}

	public string Host {
		get {
			return ip;
		}
	}
	
	public string Zone {
		get {
			return zone;
		}
	}
	
	public int Port {
		get {
			return int.Parse (port);
		}
	}
}
