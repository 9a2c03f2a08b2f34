/*
 * One match cell in a tournament bracket. It stores both players' display names, usernames, flags
 * and scores, colours the winning side and draws a connector toward the next round. setPlayer and
 * setScore both end in updateColors, which calls addLines to rebuild the connector from scratch.
 * The connector's shape and length come from the GameObject's name, read as round and match
 * number, so a cell named like "r2t3" parses as round 2, match 3. Ties, cells marked as last
 * match, and brackets with more rounds than Constants.MAX_TOURNAMENT_ROUNDS get no connector.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Tournament_Match : MonoBehaviour {
    public Text lbl_no;
    public Text lbl_playerA;
    public Text lbl_playerB;
    public Text lbl_scoreA;
    public Text lbl_scoreB;
    public Color color_normal;
    public Color color_winner;
    public int round_no;
    public string _usernamea;
    public string _usernameb;
    string _playera;
    string _playerb;
    int _scoreA;
    int _scoreB;
    public int id;
    public int mod;
    public bool lastMatch;
    public UserFlag flagA;
    public UserFlag flagB;
    string _flagnameA;
    string _flagnameB;
    public Image sol;
    public Sprite sol_standart;
    public Sprite sol_mine;
    GameObject lines;
    public bool isMine;

    public string getWinner() {
        // A tie counts as a win for player B.
        return _scoreA > _scoreB ? _playera : _playerb;
    }

    public void setAsLastMatch() {
        lastMatch = true;
    }

    public void setAsMine() {
        sol.overrideSprite = sol_mine;
        isMine = true; 
    }

    public void setNo(int no) {
        lbl_no.text = no.ToString();
        id = no;
        // Large brackets get cells 1.5 times wider; addLines draws no connectors for them.
        if (Vars.Instance.selectedTournamentRounds > Constants.MAX_TOURNAMENT_ROUNDS) {
            GetComponent<LayoutElement>().preferredWidth = GetComponent<LayoutElement>().preferredWidth * 1.5f;
        }
    }

    public string getWinnerUsername() {
        // Same tie rule as getWinner: equal scores return player B's username.
        return _scoreA > _scoreB ? _usernamea : _usernameb;
    }

    /// <summary>
    /// Six entries in a fixed order: player A, player B, username A, username B, flag A, flag B;
    /// callers index by position.
    /// </summary>
    public List<string> getTableDetails() {
        List<string> details = new List<string>();
        details.Add(_playera);
        details.Add(_playerb);
        details.Add(_usernamea);
        details.Add(_usernameb);
        details.Add(_flagnameA);
        details.Add(_flagnameB);
        return details;
    }

    public void setScore(int scoreA, int scoreB) {
        lbl_scoreA.text = scoreA.ToString();
        lbl_scoreB.text = scoreB.ToString();
        _scoreA = scoreA;
        _scoreB = scoreB;
        updateColors();
    }

    public void setPlayer(string namea, string nameb, string flagnameA, string flagnameB, int scoreA, int scoreB) {
        _playera = namea;
        _playerb = nameb;
        lbl_playerA.text = namea;
        lbl_playerB.text = nameb;
        // A null or one-character name shows as "-", while the stored name keeps the raw value.
        if (namea == null || namea.Length < 2) { lbl_playerA.text = "-"; }
        if (nameb == null || nameb.Length < 2) { lbl_playerB.text = "-"; }
        lbl_scoreA.text = scoreA.ToString();
        lbl_scoreB.text = scoreB.ToString();
        // 0–0 is shown as dashes, as if not yet played; the stored scores stay 0, so updateColors
        // treats it as a tie.
        if (scoreA == 0 && scoreB == 0) {
            lbl_scoreA.text = "-";
            lbl_scoreB.text = "-";
        }
        _scoreA = scoreA;
        _scoreB = scoreB;
        _flagnameA = flagnameA;
        _flagnameB = flagnameB;
        // A null flag name keeps the current flag image, although the stored flag name becomes
        // null.
        if (flagnameA != null) {
            flagA.setFlagImage(flagnameA);
        }
        if (flagnameB != null) {
            flagB.setFlagImage(flagnameB);
        }
        updateColors();
    }   
    
    /// <summary>
    /// Each non-null side has its stored score reset to 0; the score labels keep their text.
    /// </summary>
    public void setPlayer(string playera, string playerb) {
        if (playera != null) {
            _playera = playera;
            _scoreA = 0;
            lbl_playerA.text = playera;
        }

        if (playerb != null) {
            _playerb = playerb;
            _scoreB = 0;
            lbl_playerB.text = playerb;
        }
        updateColors();
    }

    public void setFlags(string flagnameA, string flagnameB) {
        if (flagnameA != null) {
            _flagnameA = flagnameA;
            flagA.setFlagImage(flagnameA);
        }
        if (flagnameB != null) {
            _flagnameB = flagnameB;
            flagB.setFlagImage(flagnameB);
        }
    }

    public void setUserName(string ab, string username) {
        // Any value other than "a" sets player B's username.
        if (ab == "a") {
            _usernamea = username;
        } else {
            _usernameb = username;
        }
    }

    /// <summary>
    /// Lines are drawn only when there is a winner; a tie removes them and keeps both sides in the normal colour.
    /// </summary>
    void updateColors() {
        if (_scoreA > _scoreB) {
            lbl_playerA.color = color_winner;
            lbl_scoreA.color = color_winner;
            lbl_playerB.color = color_normal;
            lbl_scoreB.color = color_normal;
            addLines();
        } else if (_scoreB > _scoreA) {
            lbl_playerB.color = color_winner;
            lbl_scoreB.color = color_winner;
            lbl_playerA.color = color_normal;
            lbl_scoreA.color = color_normal;
            addLines();
        } else {
            lbl_playerA.color = color_normal;
            lbl_scoreA.color = color_normal;
            lbl_playerB.color = color_normal;
            lbl_scoreB.color = color_normal;
            addLines();
        }
    }

    void addLines() {
        // Returns before the old connector is removed, so large brackets never create or clear one
        // here.
        if (Vars.Instance.selectedTournamentRounds > Constants.MAX_TOURNAMENT_ROUNDS) { return; }
        // The previous connector is destroyed first, so each cell holds at most one.
        if (lines != null){
            lines.SetActive(false);
            Destroy(lines);
            lines = null;
        }

        if (_scoreA == _scoreB || lastMatch) { return; }
        float width = GetComponent<LayoutElement>().preferredWidth;
        float height = GetComponent<LayoutElement>().preferredHeight;
        Utils.Log("IDMOD: " + id + "/" + mod);
        // For "r3t6", Split('t') gives "r3" and "6", so number is 6 and round is 3.
        int number = (int.Parse(name.Split('t')[1]));   // t3//
        int round = (int.Parse(name.Split('t')[0].Replace("r", string.Empty)));
        // Even match numbers use the down-up prefab and odd ones the up-down prefab.
        mod = number % 2;
        // The base length of 105 doubles each round: round 1 gives 105, round 2 gives 210, round 3
        // gives 420.
        float extra = 105;
        if (round > 1) {
            float p = Mathf.Pow(2, round - 1);
            extra = p * extra;
        }

        // On the winner's row the length is shortened by half the cell height; with height 80 in
        // round 2, an even cell won by A gets 210 − 40 = 170 placed at y = 20, and won by B gets
        // 210 at y = −20.
        if (mod == 0) {
            lines = Utils.addGameObject("tournamentLines_downUp", gameObject);
            if (_scoreA > _scoreB) {
                lines.GetComponent<RectTransform>().sizeDelta = new Vector2(lines.GetComponent<RectTransform>().sizeDelta.x, extra - height/2f);
                lines.transform.localPosition = new Vector3(width/2f, height*0.25f, 0);
            }

            if (_scoreB > _scoreA) {
                lines.GetComponent<RectTransform>().sizeDelta = new Vector2(lines.GetComponent<RectTransform>().sizeDelta.x, extra);
                lines.transform.localPosition = new Vector3(width/2f, -(height*0.25f), 0);
            }
        } else {
            lines = Utils.addGameObject("tournamentLines_upDown", gameObject);
            if (_scoreA > _scoreB) {
                lines.GetComponent<RectTransform>().sizeDelta = new Vector2(lines.GetComponent<RectTransform>().sizeDelta.x, extra);
                lines.transform.localPosition = new Vector3(width / 2f, height*0.25f, 0);
            }

            if (_scoreB > _scoreA) {
                lines.GetComponent<RectTransform>().sizeDelta = new Vector2(lines.GetComponent<RectTransform>().sizeDelta.x, extra - height / 2f);
                lines.transform.localPosition = new Vector3(width / 2f, -(height * 0.25f), 0);
            }
        }
    }
}
