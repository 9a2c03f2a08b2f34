/*
 * Holds one match between side a and side b: names, usernames, flags and scores. The winner is
 * never stored; it is worked out on each call by comparing scorea with scoreb, so set the scores
 * before reading the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchTemp{

	public string playera;
	public string playerb;
	public string usernamea;
	public string usernameb;
	public string flagnamea;
	public string flagnameb;
	public int scorea;
	public int scoreb;

	public int round_no;
	public int table_no;
	public string name;

    /// <summary>
    /// Equal scores count as not played, so a fresh 0-0 match and a 2-2 tie both return false.
    /// </summary>
    public bool isPlayed()
    {
        return scorea != scoreb;
    }

    /// <summary>
    /// A tie goes to side b, so 3-3 returns playerb. The flag and username getters below follow the
    /// same rule.
    /// </summary>
    public string getWinner()
    {
        return scorea > scoreb ? playera : playerb;
    }

    public string getwinnerFlag()
    {
        return scorea > scoreb ? flagnamea : flagnameb;
    }

    public string getWinnerUsername()
    {
        return scorea > scoreb ? usernamea : usernameb;
    }

	/// <summary>
	/// Each non-null name also resets that side's score to 0. A null leaves both the name and the
	/// score unchanged.
	/// </summary>
	public void setPlayer(string playera,string playerb){
		if (playera != null) {
			this.playera = playera;
			this.scorea = 0;
		}
		if (playerb != null) {
			this.playerb = playerb;
			this.scoreb = 0;
		}
	}
	public void setFlags(string flagnameA,string flagnameB){
		
		if (flagnameA != null) {
			this.flagnamea = flagnameA;
		}
		if (flagnameB != null) {
			this.flagnameb = flagnameB;
		}
	}
	/// <summary>
	/// Any ab other than "a", null included, writes side b.
	/// </summary>
	public void setUserName(string ab,string username){

		if (ab == "a") {
			this.usernamea = username;
		} else {
			this.usernameb = username;
		}
	}
	/// <summary>
	/// The list always has six entries in the commented order, null fields included.
	/// </summary>
	public List<string> getTableDetails(){
		//playera,playerb,usernamea,usernameb,flagnamea,flagnameb
		List<string> table=new List<string> ();
		table.Add (playera);
		table.Add (playerb);
		table.Add (usernamea);
		table.Add (usernameb);
		table.Add (flagnamea);
		table.Add (flagnameb);
		return table;
	}
	public void setScore(int scoreA, int scoreB) {
		scorea = scoreA;
		scoreb = scoreB;
	}

	/// <summary>
	/// Unlike the two-argument overload, this writes every value, nulls included.
	/// </summary>
	public void setPlayer(string namea, string nameb, string flagnameA,string flagnameB ,int scoreA,int scoreB){
		playera = namea;
		playerb = nameb;
		scorea = scoreA;
		scoreb = scoreB;
		flagnamea=flagnameA;
		flagnameb=flagnameB;
	}
}
