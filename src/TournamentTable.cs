/*
 * One bracket cell holding two players' names, usernames, flags, pictures and scores.
 * TournamentContainer fills it through setPlayer, setFlags, setUserName and setScore, and reads it
 * back through getTableDetails and the winner getters. Assigning a username loads that player's
 * profile picture. Update recomputes every frame whether the logged-in user plays here, the status
 * message and the highlight, all from usernames and scores.
 */
using System.Collections.Generic;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.UI;

public class TournamentTable : MonoBehaviour {

	public Image pictureA;
	public Image pictureB;
	public UserFlag flagA;
	public UserFlag flagB;
	public GameObject unknownA;
	public GameObject unknownB;
	public Sprite flagUnknown;

	public Text lbl_tableNo;

	public Text lbl_message;
	public Sprite highlight_normal;
	public Sprite highlight_orange;
	public Sprite highlight_red;
	public Sprite highlight_green;
	public Image highlight;

	public int round_no;
	string usernameA;

	string usernameB;
	public string _playera;
	public string _playerb;
	int _scoreA;

	int _scoreB;
	public int id;
	public int mod;

	public bool lastMatch;
	string _flagnameA;
	string _flagnameB;
	public TournamentTable(){
	}
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so setAsMine and outside setHighlight calls last only until the
		// next Update.
		if(usernameA == Vars.Instance.username || usernameB == Vars.Instance.username){
			isMine = true;
		}else{
			isMine = false;
		}

		// One username missing means the opponent is awaited, both missing means players are
		// awaited, equal scores mean the match is in play, and anything else means it is
		// completed.
		if( (usernameA == null && usernameB != null) ||(usernameB == null && usernameA != null) ){
			lbl_message.text = LocalizedString.getText(Lang.Texts.tournamentTable_opponentWaiting);
		}
		else if ( usernameA == null && usernameB == null){
			lbl_message.text = LocalizedString.getText(Lang.Texts.tournamentTable_playersWaiting);
		}
		else if(_scoreA ==  _scoreB){
			lbl_message.text = LocalizedString.getText(Lang.Texts.tournamentTable_playing);
		}else{
			lbl_message.text = LocalizedString.getText(Lang.Texts.tournamentTable_matchCompleted);
		}

		// Green when the user's side has the higher score, red when lower, orange on a tie; cells
		// without the user are set to normal.
		if(isMine){

			if((usernameA == Vars.Instance.username && _scoreA > _scoreB) || (usernameB == Vars.Instance.username && _scoreA < _scoreB)){
				setHighlight("green");
			}else if((usernameA == Vars.Instance.username && _scoreA < _scoreB) || (usernameB == Vars.Instance.username && _scoreA > _scoreB)) {
				setHighlight("red");
			}else if((_scoreA == _scoreB )){
				setHighlight("orange");
			}

		}else{
			setHighlight("normal");
		}
	}
	/// <summary>
	/// The setters also run the change handlers, so assigning a username starts a picture download,
	/// and assigning null restores the placeholder.
	/// </summary>
	public string _usernamea{
		get{
			return usernameA;
		}
		set{
			usernameA = value;
			usernameAChanged();
		}
	}
	public string _usernameb{
		get{
			return usernameB;
		}
		set{
			usernameB = value;
			usernameBChanged();
		}
	}

	/// <summary>
	/// Writes the backing username fields directly, so no change handler runs; the pictures and
	/// unknown markers are reset by hand instead.
	/// </summary>
	public void reset(){
		unknownA.SetActive(true);
		unknownB.SetActive(true);
		flagA.setFlagImage(flagUnknown);
		flagB.setFlagImage(flagUnknown);

		usernameA = null;
		usernameB = null;
		_scoreA = 0;
		_scoreB = 0;
		id = 0;
		mod = 0;
		lastMatch = false;
		isMine = false;
		_flagnameA = null;
		_flagnameB = null;
		_playera = null;
		_playerb = null;
		pictureA.sprite = Utils.loadSprite("noPicture");
		pictureB.sprite = Utils.loadSprite("noPicture");

	}

	/// <summary>
	/// Ties, including 0-0, return side b; getwinnerFlag and getWinnerUsername follow the same
	/// rule.
	/// </summary>
	public string getWinner(){
		return _scoreA > _scoreB ? _playera : _playerb;
	}

	public string getwinnerFlag (){
		return _scoreA > _scoreB ? _flagnameA : _flagnameB;
	}
	public void setAsLastMatch(){
		lastMatch = true;
	}


	/// <summary>
	/// Unknown colors leave the sprite unchanged; "dark" and "normal" both use highlight_normal.
	/// </summary>
	public void setHighlight(string color){
		if(color == "orange"){
			highlight.sprite = highlight_orange;
		}

		if(color == "red"){
			highlight.sprite = highlight_red;
		}
		if(color == "green"){
			highlight.sprite = highlight_green;
		}
		if(color == "dark"){
			highlight.sprite = highlight_normal;
		}
		if(color == "normal"){
			highlight.sprite = highlight_normal;
		}
	}

	public bool isMine = false;
	public void setAsMine(){
		isMine = true;
	}

	/// <summary>
	/// Drops both pictures from the sprite memory cache when the cell is disabled.
	/// </summary>
	void OnDisable( ){
		Utils.deleteSpriteFromMemCache(pictureA.sprite);
		Utils.deleteSpriteFromMemCache(pictureB.sprite);
	}
	void usernameAChanged(){
		if(usernameA != null){
			GameManager.Instance.downloadImage(Utils.profilePictureUrl(string.Empty, usernameA, 180), pictureA, false, true);
			unknownA.SetActive(false);
		}else{
			pictureA.sprite = Utils.loadSprite("noPicture");
		}

	}
	void usernameBChanged(){
		if(usernameB != null){
			GameManager.Instance.downloadImage(Utils.profilePictureUrl(string.Empty, usernameB, 180), pictureB, false, true);
			unknownB.SetActive(false);
		}else{
			pictureB.sprite = Utils.loadSprite("noPicture");
		}
	}

	/// <summary>
	/// For big tournaments, each call multiplies the current preferred width by 1.5.
	/// </summary>
	public void setNo(int no){
		lbl_tableNo.text = no.ToString();
		id = no;
		if(Vars.Instance.selectedTournamentRounds > Constants.MAX_TOURNAMENT_ROUNDS){
			this.GetComponent<LayoutElement>().preferredWidth *= 1.5f ;
		}

	}


	public string getWinnerUsername(){
		return _scoreA > _scoreB ? _usernamea : _usernameb;
	}


	/// <summary>
	/// The same six-string order as the container's arr_tables rows, so results can be stored there
	/// directly.
	/// </summary>
	public List<string> getTableDetails(){
		return new List<string>{
			_playera,
			_playerb,
			_usernamea,
			_usernameb,
			_flagnameA,
			_flagnameB
		};
	}

	public string[] getTableDetailsArray(){
		return new string[]{
			_playera,
			_playerb,
			_usernamea,
			_usernameb,
			_flagnameA,
			_flagnameB
		};
	}

	public void setScore(int scoreA, int scoreB){
		_scoreA = scoreA;
		_scoreB = scoreB;
	}
	/// <summary>
	/// Sets both sides at once and resets the pictures to the placeholder. Usernames are not set
	/// here; the container assigns them afterwards. A null flag name is stored but its image is
	/// left untouched.
	/// </summary>
	public void setPlayer(string namea, string nameb, string flagnameA, string flagnameB, int scoreA, int scoreB){
		_playera = namea;
		_playerb = nameb;
		_scoreA = scoreA;
		_scoreB = scoreB;
		_flagnameA = flagnameA;
		_flagnameB = flagnameB;
		pictureA.sprite = Utils.loadSprite("noPicture");
		pictureB.sprite = Utils.loadSprite("noPicture");
		if(flagnameA != null){
			flagA.setFlagImage(flagnameA);
		}
		if(flagnameB != null){
			flagB.setFlagImage(flagnameB);

		}

	}
	/// <summary>
	/// Fills one side only. A null argument leaves that side as it is, and a filled side's score
	/// restarts at 0.
	/// </summary>
	public void setPlayer(string playera, string playerb){

		if (playera != null) {
			_playera = playera;
			_scoreA = 0;
		}

		if (playerb != null) {
			_playerb = playerb;
			_scoreB = 0;
		}

	}
	/// <summary>
	/// A null argument leaves that side's flag name and image unchanged.
	/// </summary>
	public void setFlags(string flagnameA, string flagnameB){
		if(flagnameA != null){
			_flagnameA = flagnameA;
			flagA.setFlagImage(flagnameA);
		}
		if(flagnameB != null){
			_flagnameB = flagnameB;
			flagB.setFlagImage(flagnameB);
		}
	}

	/// <summary>
	/// Any value other than "a" sets side b.
	/// </summary>
	public void setUserName(string ab, string username){
		if(ab == "a")
		{
			_usernamea = username;
			usernameAChanged();
		}
		else{
			_usernameb = username;
			usernameBChanged();
		}
	}

}
