/*
 * Builds a knockout bracket view from a server room's variables and shows it. setup reads the
 * player list "p", the bracket size "m" and one result array "r_N" per round. It stores round-one
 * players in arr_tables, then walks every round's results and copies each winner into its slot in
 * the next round. Small brackets draw directly onto the named TournamentTable cells. Big brackets
 * keep every match as a MatchTemp, and checkMyTier fills the tier strip for the logged-in user's
 * early rounds. When a round with a single result reaches status 2, showWinner displays its
 * table-one winner.
 */
using System.Collections.Generic;
using System;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Scene singleton: Awake stores the latest instance, and other screens reach it through Instance.
/// </summary>
public class TournamentContainer : MonoBehaviour {

	private static TournamentContainer instance;

	public Button btn_close;
	/// <summary>
	/// Cell width used when every tier is visible, which happens for more than six rounds;
	/// tierDoubleSize is used when the first three tiers are hidden.
	/// </summary>
	private int tierSize = 226;
	private int tierDoubleSize = 532;
	/// <summary>
	/// Bracket cells that setup renames to "r{round}t{table}". The first four belong to the
	/// earliest shown round, indices 4 and 5 to the next round, and the rest to the round after
	/// that.
	/// </summary>
	public TournamentTable[] tableObjects;
	public TournamentTier[] tierObjects;

	public ScrollRect scroller;
	public GameObject finalPage;
	public GameObject tierPage;
	public Text lbl_winner;
	public Text lbl_price;
	public GameObject who;
	public Image cup;
	public GameObject unknown;
	public Image winnerPicture;
	public UserFlag flag;
	public Sprite flagUnknown;


	public Text lbl_tournament_roomName;
	public Text lbl_tournament_serial;

	public GameObject column1;
	public GameObject column1Connect;

	public Button btn_showFinalPage;

	List<MatchTemp> matchTemps;


	//for BIG
	List<MatchTemp> allMatchs ;

	/// <summary>
	/// roundSizes[ppower - round + 1] is the table count of a round. With 16 players, round 1 reads
	/// roundSizes[4] = 8 and the final reads roundSizes[1] = 1.
	/// </summary>
	int[] roundSizes = new int[] { 0,1,2,4,8,16,32,64,128,256,512,1024,2048 }; //birinci round 1 takim, ikinci round 2 takim vb.

	Room troom ;
	bool isBigTournament = false;
	/// <summary>
	/// Indexed [round][table], both from 1, so slot 0 of each level stays empty. Each row holds six
	/// strings: name a, name b, username a, username b, flag a, flag b, the same order
	/// getTableDetails returns.
	/// </summary>
	List<List<List<string>>> arr_tables;
	int new_table = 0;
	bool myTournament = false;
	string roundString;
	int count;
	ISFSObject rObj;
	MatchTemp next_match;
	MatchTemp last_match;
	TournamentTable next_table;
	ISFSArray arr_results_last;
	MatchTemp myLastMatch;
	ISFSArray arr_results;
	TournamentTable item;
	MatchTemp matchtemp;
	ISFSArray arr_players;
	TournamentTable next_matchTable;
	TournamentTable last_matchTable;
	int table_no;
	int maxTable_no;
	public static TournamentContainer Instance{
		get{
			return instance;
		}
	}

	// Use this for initialization
	void Awake(){
		instance = this;
	}
	void Start () {
		btn_close.onClick.AddListener(closeClicked);

		btn_showFinalPage.onClick.AddListener (showFinalPage);

	}

	void showFinalPage(){
		PagedScroller pgScroller = GetComponentInChildren<PagedScroller> ();
		pgScroller.scrollToPage (2, true);
	}

	void closeClicked(){
		MainScreenManager.Instance.backClicked(0f);
	}

	/// <summary>
	/// Puts the winner panel back to its unknown state, then reads the prize from room variable
	/// "pr" and the cup icon from the selected tournament cell. Any exception ends the method
	/// silently, and the steps already done stay applied.
	/// </summary>
	void resetWinner(){
		try{
			lbl_winner.text = string.Empty;
			winnerPicture.sprite = Utils.loadSprite("noPicture");
			who.SetActive(true);
			unknown.SetActive(true);


			flag.setFlagImage(flagUnknown);
			// price
			lbl_price.text = troom.GetVariable("pr").GetDoubleValue().ToString();
			// cup icon
			cup.sprite = MainScreenManager.Instance.selectedTournamentCell.bigIcon.sprite;


		}catch (Exception){
		}
	}

	public bool tournamentIsShown = false;
	/// <summary>
	/// Shows the winner's name, flag and picture. The popup and applause appear only when the
	/// winner is the logged-in user and showPopup is true. setup passes tournamentFirstShow as
	/// showPopup, and the first line here clears that flag.
	/// </summary>
	void showWinner(string winnerName, string winnerUsername, string flagname, bool showPopup){

		Vars.Instance.tournamentFirstShow = false;
		winnerPicture.gameObject.SetActive (true);
		lbl_winner.gameObject.SetActive (true);
		who.gameObject.SetActive (false);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			winnerPicture.GetComponent<CanvasGroup> ().alpha = 1;
		unknown.SetActive(false);

		flag.setFlagImage(flagname);
		winnerPicture.name = System.Guid.NewGuid().ToString();
		lbl_winner.text = winnerName;
		if(winnerUsername != null){
			GameManager.Instance.downloadImage(Utils.profilePictureUrl(string.Empty, winnerUsername, 180), winnerPicture, false, true);
		}
		if(winnerUsername == Vars.Instance.username && showPopup){
			PopupManager.popup_tournamentWinner(winnerName, winnerUsername, Vars.Instance.tournament_room, MainScreenManager.Instance.onTournamentShare , MainScreenManager.Instance.onTournamentClaim,  MainScreenManager.Instance.gameObject, true);
			Utils.playSound(GameManager.Instance.sound_applause);
		}

	}

	// Update is called once per frame
	void Update () {
		// Keeps maxTable_no at the highest table_no seen; setup overwrites table_no while it walks
		// players and tables.
		if(table_no > maxTable_no){
			maxTable_no = table_no;
		}
	}
	/// <summary>
	/// Linear search over the cells by GameObject name. It returns null when no visible cell
	/// carries that round and table key.
	/// </summary>
	TournamentTable getTournamentMatchByName(string str){
		foreach(TournamentTable t in tableObjects){
			if(t.name == str){
				return t;
			}
		}
		return null;
	}


	/// <summary>
	/// Same lookup over matchTemps, which only big brackets fill.
	/// </summary>
	MatchTemp getTournamentMatchTempByName(string str){
		foreach(MatchTemp t in matchTemps){
			if(t.name == str){
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the round of the last MatchTemp, in list order, whose side a or side b name is
	/// longer than one character. matchTemps is filled round by round, so this is the latest round
	/// with a known player, or 0 when there is none.
	/// </summary>
	int getLastPlayedRound(){
		int round_no = 0;
		foreach(MatchTemp t in matchTemps){
			if(t.playera != null && t.playera.Length >1)
				round_no = t.round_no;
			if(t.playerb != null && t.playerb.Length >1)
				round_no = t.round_no;
		}
		return round_no;
	}

	Tournament_Match  getTournamentLastMatch(){
		return null;
	}

	void addTournamentMatch(int round_no, Tournament_Match item){
	}
	/// <summary>
	/// Rebuilds the whole bracket from room state. When the user is not logged in or troom is null,
	/// it only clears the cached fields and returns.
	/// </summary>
	public void setup(Room troom){
		Utils.memCheckStart ();

		Utils.benchmarkStart ();
		rObj = null;
		next_match = null;
		last_match = null;
		next_table = null;
		arr_results_last = null;
		myLastMatch = null;
		arr_results = null;
		item = null;
		matchtemp = null;
		arr_players = null;
		next_matchTable = null;
		last_matchTable = null;
		arr_tables = null;
		arr_players = null;
		arr_results = null;
		arr_results_last = null;

		if(!Vars.Instance.isLoggedIn || troom == null){
			return;
		}
		allMatchs = new List<MatchTemp>();
		foreach(TournamentTable t in tableObjects){
			t.reset();
		}
		this.troom = troom;


		Vars.Instance.tournamentUpdated = false;

		GameManager.Instance.trefresh_tmr = 0;

//		Reset things
		resetWinner();
		matchTemps = new List<MatchTemp>();
		Vars.Instance.tournament_room = troom;

		if(troom.GetVariable("ts").GetIntValue() == 2){
			Vars.Instance.joined_tournament = 0;
		}
		lbl_tournament_roomName.text = troom.GetVariable("n").GetStringValue() + "\n" + "FINAL";
		lbl_tournament_serial.text = troom.Name;

		arr_players = troom.GetVariable("p").GetSFSArrayValue();
		// pc is the bracket size and ppower = log2(pc) is the round count, so 64 players give 6
		// rounds. The loops and the roundSizes indexing below treat ppower as a whole number.
		int pc = troom.GetVariable("m").GetIntValue();
		int halfpc = pc / 2;

 		double ppower = Math.Log(pc) / Math.Log(2);


		Vars.Instance.selectedTournamentRounds = (int)ppower;
		isBigTournament = false;
		foreach(TournamentTier t in tierObjects){
			t.btn.onClick.RemoveAllListeners();
		}
		// Brackets with more rounds than Constants.MAX_TOURNAMENT_ROUNDS switch to MatchTemp
		// storage.
		if(ppower > Constants.MAX_TOURNAMENT_ROUNDS){
			isBigTournament = true;
		}
		column1.SetActive (ppower > 2);
		column1Connect.SetActive (ppower > 2);
		tierPage.SetActive(ppower > 3);

		// Above six rounds every tier shows at the narrow width. Otherwise the first three tiers
		// are hidden and the rest are widened.
		if(ppower > 6){ //eğer 7 round veya daha fazla oyuncu varsa
			foreach(TournamentTier t  in tierObjects){
				t.gameObject.SetActive(true);
				t.gameObject.rectTransform().sizeDelta = new Vector2(tierSize ,t.gameObject.rectTransform().sizeDelta.y);

			}
		}
		if(ppower <= 6){ 
			tierObjects[0].gameObject.SetActive(false);
			tierObjects[1].gameObject.SetActive(false);
			tierObjects[2].gameObject.SetActive(false);
			foreach(TournamentTier t  in tierObjects){
				t.gameObject.rectTransform().sizeDelta = new Vector2(tierDoubleSize ,t.gameObject.rectTransform().sizeDelta.y);
			}
		}
		int count = 0;
		int round_no = 0;
		table_no= 0;

		string playera = null;
		string playerb = null;
		string usernamea = null;
		string usernameb = null;
		string flagnameA = string.Empty;
		string flagnameB = string.Empty;

		arr_tables = new List<List<List<string>>>();


		// Each round gets roundSizes[ppower - i + 1] + 1 lists so tables can index from 1. With 16
		// players that is 9, 5, 3 and 2 lists for rounds 1 to 4.
		for(int i = 0; i < ppower + 1; i++){ //bütün roundları oluştur
			arr_tables.Add(new List<List<string>>());
			if(i > 0 ){
				for(int j = 0; j <= roundSizes[(int)ppower -i +1]; j++){
					arr_tables[i].Add(new List<string>());
				}
			}



		}

		// Enables tiers from index 9 - ppower onward; with 6 rounds, tiers 0 to 2 are disabled.
		for(int i  = 0; i < tierObjects.Length; i ++){
			if((i + ppower ) < 9){
				tierObjects[i].setEnabled(false);
			}
			else{
				tierObjects[i].setEnabled(true);
			}
		}
		// r is the first round shown in the cells, ppower - 2 above three rounds. With 5 rounds
		// the cells become r3t1 to r3t4, r4t1, r4t2 and r5t1. Three rounds start at r1, and two
		// rounds at r0.
		for(int i  = 0; i < tableObjects.Length; i ++){
			int r = 1;
			if(ppower > 3)
				r = (int)ppower - 2;
			else if (ppower == 2)
				r = 0;
			tableObjects[i].lbl_tableNo.text = string.Empty;
			if(i < 4)
				tableObjects[i].name = "r" + r + "t" + (i + 1);
			if(i >=4 && i < 6)
				tableObjects[i].name = "r" + (r + 1) + "t" + (i - 3);
			if(i >= 6)
				tableObjects[i].name = "r" + (r + 2) + "t" + (i - 5);
		}
		//önce my tournament mı bir bakıyoruz
		myTournament = false;
		// myTournament is set when the logged-in username is among the players. Without it the
		// tier page stays hidden.
		for(int i = 0; i < arr_players.Count; i ++){
			table_no = i + 1;
			usernamea = arr_players.GetSFSObject(i).GetUtfString("u");
			if(usernamea == Vars.Instance.username){
				myTournament = true;
				break;
			}
		}

		if(!myTournament){
			tierPage.SetActive(false);
		}

		halfpc = pc/2;
		if(ppower > 3){
			// Labels one tier for each round that comes before the first round shown in the cells.
			for(int i = 0; i < ppower - 3; i++){
				round_no = i + 1;
				count = 0;

				arr_results = troom.GetVariable("r_" + round_no).GetSFSArrayValue();
				// Early-round tier labels go into the tiers ending at index 5. The player count
				// shown halves each round, so 64 players gives 64, 32 and 16 for rounds 1 to 3.
				int tierObjIndex = 6 - ((int)ppower - 3);


				this.count = int.Parse(ppower.ToString());

				roundString = LocalizedString.getText(Lang.Texts.roundx).Replace("{x}", round_no.ToString());
				tierObjects[tierObjIndex + i].lbl_tier.text = roundString;
				tierObjects[tierObjIndex + i].lbl_playerCount.text = string.Empty + (pc >> i);



			}


		}




		// First pass over every table of every round. count walks the players in pairs and
		// restarts each round, but player data is stored only for round 1; later rounds are filled
		// by the winner pass. Result j is read for table j + 1.
		for(int i = 0; i < ppower ; i++){
			round_no = i + 1;
			count = 0;

			arr_results = troom.GetVariable("r_" + round_no).GetSFSArrayValue();



			for(int j = 0; j < halfpc  ; j++){
				table_no = j + 1;
					rObj = arr_results.GetSFSObject(j);
					playera = arr_players.GetSFSObject(count).GetUtfString("n");
					playerb = arr_players.GetSFSObject(count +1).GetUtfString("n");
					usernamea = arr_players.GetSFSObject(count).GetUtfString("u");
					usernameb = arr_players.GetSFSObject(count + 1).GetUtfString("u");
					flagnameA = arr_players.GetSFSObject(count).GetUtfString("c");
					flagnameB = arr_players.GetSFSObject(count + 1).GetUtfString("c");

					count += 2;
					// Small brackets fetch the named cell. Big ones create a MatchTemp, and
					// checkMyTier runs over the matches already listed, before this one is added.
					if (!isBigTournament) {
						item = getTournamentMatchByName ("r" + round_no + "t" + table_no);
					} else {

						matchtemp = new MatchTemp ();
						matchtemp.name = "r" + round_no + "t" + table_no;
						matchtemp.round_no = round_no;
						matchtemp.table_no = table_no;
						checkMyTier (matchtemp, (int)ppower);

					}
					if(round_no == 1){
						if (!isBigTournament) {
							item.setPlayer (playera, playerb, flagnameA, flagnameB, rObj.GetInt ("a"), rObj.GetInt ("b"));
							item._usernamea = usernamea;
							item._usernameb = usernameb;
						} else {
							matchtemp.setPlayer (playera, playerb, flagnameA, flagnameB, rObj.GetInt ("a"), rObj.GetInt ("b"));
							matchtemp.usernamea = usernamea;
							matchtemp.usernameb = usernameb;
						}

						arr_tables[round_no][table_no] = new List<string>{
																			playera,
																			playerb,
																			usernamea,
																			usernameb,
																			flagnameA,
																			flagnameB
																		  };
					}
					if (!isBigTournament) {
					} else {
						matchTemps.Add (matchtemp);
					}

			}

			halfpc = halfpc / 2;
		}
		// item is the last cell looked up: table 1 of the final round, where halfpc has fallen to
		// 1.
		if (!isBigTournament) {
			item.setAsLastMatch ();
		}

		int arr_tables_index = 0;


		// Winner pass: each result moves its winner to table ceil(t / 2) of the next round. For
		// example, t = 3 and t = 4 both feed table 2, odd t into side a and even t into side b.
		for(int i = 0; i < ppower ; i++){
			round_no = i + 1;
			arr_results = troom.GetVariable("r_" + round_no).GetSFSArrayValue();
			for(int j = 0; j < arr_results.Size(); j++){ //round içindeki kazanan takimlari yeni roundda eklemek için

				rObj = arr_results.GetSFSObject(j);

				if(rObj.GetInt("t")%2 != 0){
					arr_tables_index = (rObj.GetInt("t") + 1)/2;
				}else{
					arr_tables_index = rObj.GetInt("t")/2;
				}

				// Rounds after ppower - 4 feed the named cells. With 6 rounds, round 3 fills the
				// r4 cells and round 6 is the final; earlier rounds update MatchTemps only.
				if(round_no > ppower - 4){

					// Only status 2 moves a winner on, and a round with a single result is the
					// final. The winner is read from row j + 1, using offsets 0, 2 and 4 when a
					// beats b and 1, 3 and 5 otherwise, so a tie picks side b.
					if(rObj.GetInt("s") == 2 && arr_results.Size() > 1){
						next_matchTable = getTournamentMatchByName("r" + (round_no + 1) + "t" + (arr_tables_index));
						
						if(rObj.GetInt("t")%2 != 0){
							next_matchTable.setPlayer(arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1], null);
							next_matchTable.setFlags (arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5], null);
							next_matchTable.setUserName("a",arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);
						}else{
							// Side b completes the next pairing, so that match's score is read
							// from the next round's result at index arr_tables_index - 1.
							next_matchTable.setPlayer(null, arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1]);
							next_matchTable.setFlags(null,arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5]);
							next_matchTable.setUserName("b", arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);
							arr_results_last = troom.GetVariable("r_" + (round_no + 1)).GetSFSArrayValue();
							rObj = arr_results_last.GetSFSObject((arr_tables_index-1));
							next_matchTable.setScore(rObj.GetInt("a"), rObj.GetInt("b"));
						}

						// Marks the cell as the user's when either side now carries the logged-in
						// username.
						if((next_matchTable._usernamea != null  && next_matchTable._usernamea == Vars.Instance.username) ||
							(next_matchTable._usernameb != null && next_matchTable._usernameb == Vars.Instance.username)){
							next_matchTable.setAsMine();
						}

						// Stores the cell's current six fields so the following round reads its
						// winner from this row.
						arr_tables[round_no +1][arr_tables_index] = next_matchTable.getTableDetails() ;
							
					}else if(rObj.GetInt("s") == 2){ //eğer bu son matchse
						// Finished final: clears joined_tournament and shows the winner from table
						// 1 of this round.
						Vars.Instance.joined_tournament = 0;
						last_matchTable = getTournamentMatchByName("r" + round_no + "t" + 1);
						showWinner(last_matchTable.getWinner(), last_matchTable.getWinnerUsername(), last_matchTable.getwinnerFlag(), Vars.Instance.tournamentFirstShow);

					}//Son Match ıse
				}else{
					if(rObj.GetInt("s") == 2 && arr_results.Size() > 1){
						// next_table is null when the match has no visible cell, so the cell
						// updates below are guarded.
						next_match = getTournamentMatchTempByName("r" + (round_no + 1) + "t" + (arr_tables_index));
						next_table = getTournamentMatchByName("r" + (round_no + 1) + "t" + (arr_tables_index));

						if(rObj.GetInt("t")%2 != 0){
							next_match.setPlayer(arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1], null);
							next_match.setFlags (arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5], null);				
							next_match.setUserName("a",arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);
							checkMyTier (next_match, (int)ppower);

							if(next_table != null){
								next_table.setPlayer (arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1], null);
								next_table.setFlags (arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5], null);				

								next_table.setUserName("a",arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);
							}

						}else{
							
							next_match.setPlayer(null, arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1]);
							next_match.setFlags(null,arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5]);
							next_match.setUserName("b", arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);
							arr_results_last = troom.GetVariable("r_" + (round_no + 1)).GetSFSArrayValue();
							ISFSObject rObj_next = arr_results_last.GetSFSObject((arr_tables_index-1));
							next_match.setScore(rObj_next.GetInt("a"), rObj_next.GetInt("b"));
							checkMyTier (next_match, (int)ppower);

							if(next_table != null){
								next_table.setPlayer (null, arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 0 : 1]);
								next_table.setFlags (null, arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 4 : 5]);				
								next_table.setUserName("b", arr_tables[round_no ][j + 1][rObj.GetInt("a") > rObj.GetInt("b") ? 2 : 3]);

								next_table.setScore(rObj_next.GetInt("a"), rObj_next.GetInt("b"));

							}
						}

						// Keeps arr_tables in step with the MatchTemp so the next round can read
						// this winner.
						arr_tables[round_no +1][arr_tables_index] = next_match.getTableDetails() ;
					}else if(rObj.GetInt("s") == 2){//eğer bu son matchse
						Vars.Instance.joined_tournament = 0;
						last_match = getTournamentMatchTempByName("r" + round_no  + "t" + 1);
						showWinner(last_match.getWinner(),  last_match.getWinnerUsername(), last_match.getwinnerFlag(), Vars.Instance.tournamentFirstShow);

					}//Son Match ıse

				}
			}
		}

		if (!isBigTournament) {
			showTournamentContainer ();
		} else {
			// On first show, picks the first match in matchTemps that holds the user. matchTemps
			// is in round order, so this is the user's earliest round, and the big view opens
			// there.
			if(Vars.Instance.tournamentFirstShow)
			{
				myLastMatch = null;
				foreach (MatchTemp mt in matchTemps) {
					if(mt.usernamea == Vars.Instance.username || mt.usernameb == Vars.Instance.username){
						myLastMatch = mt;
						Vars.Instance.lastClickedTournamentRound = myLastMatch.round_no;
						break;
					}
				}
			}
			showTournament_BIG (troom, Vars.Instance.lastClickedTournamentRound);
		}

		// Cleared after every setup, so later rebuilds keep the user's chosen round and never
		// repeat the winner popup.
		Vars.Instance.tournamentFirstShow = false;
		Vars.Instance.appStarted = true;
	}


	/// <summary>
	/// Fills tier entries for each of the user's matches in rounds below round_cnt - 2, the rounds
	/// without a cell. tierId = 5 - (round_cnt - 3) + round, so with 6 rounds, round 1 maps to tier
	/// 3 and round 3 to tier 5. After round 1 it also links the user's previous match and its
	/// sibling table: table - 1 when even, table + 1 when odd. The highlight is orange at 0-0,
	/// green when the user leads and red when behind; other ties are left unchanged.
	/// </summary>
	void checkMyTier(MatchTemp mt, int round_cnt){
		foreach(MatchTemp t in matchTemps){
			if(t.usernamea == Vars.Instance.username || t.usernameb == Vars.Instance.username){

					if (t.round_no < round_cnt - 2 ) {
						int tierId = 5 - ((round_cnt - 3)) + t.round_no;
						GameManager.Instance.downloadImage(Utils.profilePictureUrl(string.Empty, Vars.Instance.username, 180), tierObjects[tierId].userPicture, false, true);
						tierObjects[tierId].currentMatch = t;
						if (t.round_no > 1) {
							foreach (MatchTemp last_matchs in matchTemps) {
								if (last_matchs.round_no == t.round_no - 1) {
									if (last_matchs.usernamea == Vars.Instance.username || last_matchs.usernameb == Vars.Instance.username) {
										tierObjects [tierId].lastMatch = last_matchs;
										if (last_matchs.table_no % 2 == 0) {
											tierObjects [tierId].opponentMatch = getTournamentMatchTempByName ("r" + last_matchs.round_no + "t" + (last_matchs.table_no - 1));
										} else {
											tierObjects [tierId].opponentMatch = getTournamentMatchTempByName ("r" + last_matchs.round_no + "t" + (last_matchs.table_no + 1));
										}
										break;
									}
								}
							}
						}
						if (t.scorea == 0 && t.scoreb == 0) {
							tierObjects [tierId].setHighlight ("orange");
						} else {
							if ((t.usernamea == Vars.Instance.username && t.scorea > t.scoreb) || (t.usernameb == Vars.Instance.username && t.scorea < t.scoreb)) {
								tierObjects [tierId].setHighlight ("green");
							} else if ((t.usernamea == Vars.Instance.username && t.scorea < t.scoreb) || (t.usernameb == Vars.Instance.username && t.scorea > t.scoreb)) {
								tierObjects [tierId].setHighlight ("red");
							}
						}
					}

			}
		}

	}


	/// <summary>
	/// Opens the tier page for participants, and always in the editor, then shows the container.
	/// </summary>
	void showTournament_BIG(Room troom,int lastClickedTournamentRound){
		if(myTournament){
			tierPage.SetActive(true);
		}

		if(Utils.isEditor()){
			tierPage.SetActive(true);
		}
		showTournamentContainer(); 


	}
	/// <summary>
	/// Runs once. After tournamentIsShown is set, later calls return at once; otherwise it scrolls
	/// the bracket to its left edge and asks MainScreenManager to show it.
	/// </summary>
	void showTournamentContainer(){
		if(tournamentIsShown){return;}
		tournamentIsShown = true;
		scroller.horizontalNormalizedPosition = 0f;
		MainScreenManager.Instance.showTournamentContainer ();

	}

}
