/*
 * Generates the legal backgammon moves for the side kept as positive counts on a 28-entry string
 * board, given two dice. play fills empty entries with "0" and expands the dice. generateMoves
 * then calls recurse, which spends the dice depth first, applies each valid leg to a cloned board
 * and records finished sequences as strings, while maybeEnterMove tracks bestmove for when only
 * one die can be played. play finally keeps the sequences with the most legs and renumbers each
 * point as 25 minus its index, writing a bear-off as 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Movements	{
	
	/// <summary>
	/// recurse scans indexes 0 to 24 for checkers; makeMove lowers entry 25 on a hit, and a
	/// bear-off adds to entry 26.
	/// </summary>
	private static int BOARDSIZE=28;
	private static int BEAR_OFF=26;
	private string[] theboard;
	private int[] dice;
	ArrayList arrhamleler=new ArrayList();
	ArrayList arrhamleler_tek=new ArrayList();
	private Move bestmove;
	/// <summary>
	/// Holds the largest leg count any generated sequence has reached; play outputs only sequences
	/// of exactly this length.
	/// </summary>
	private int min_hamle;
	
	public Movements()
	{
	}
	public string[] play(string[] boardstate, int[] dicestate)
	{
		string s=string.Join(" : " , boardstate);
		
		theboard = boardstate;
		
		ArrayList arrmove = new ArrayList();
		string[] arr;
		int x=0;
		int y=0;
		int i=0;
		
		for (i = 0; i < BOARDSIZE; i++)
		{
			if (theboard[i] == null)
			{
				theboard[i] = "0";
			}
		}
		
		setupDice(dicestate);
		
		generateMoves();
		
		
		arrhamleler=Utils.getUniqueArray(arrhamleler);
		arrhamleler_tek=Utils.getUniqueArray(arrhamleler_tek);
		
		string temp_x=string.Empty;
		string temp_t=string.Empty;
		
		for (int t=0;t<arrhamleler.Count;t++)
		{
			temp_x +=arrhamleler[t]+" , ";
		}
		for (int t=0;t<arrhamleler_tek.Count;t++)
		{
			temp_t +=arrhamleler_tek[t]+" , ";
		}
		
		
		if (arrhamleler.Count == 0 && arrhamleler_tek.Count > 1)
		{
			string tm = (arrhamleler_tek[0]).ToString();
			arr = tm.Split("/"[0]);
			x = int.Parse(arr[0]);
			y = int.Parse(arr[1]);
			int dice_x = calcDice(x,y);
			bool girdimi_mi=true;
			
			for (int k = 0; k < arrhamleler_tek.Count; k++)
			{
				arr = arrhamleler_tek[k].ToString().Split("/"[0]);
				x = int.Parse(arr[0]);
				y = int.Parse(arr[1]);
				
				if (calcDice(x,y) != dice_x)
					
				{
					girdimi_mi=false;
					break;
				}
			}
			if (girdimi_mi)
				
			{
				arrhamleler=new ArrayList(arrhamleler_tek);
			}
		}
		
		// When no move uses both dice, only the moves that use bestmove's (the larger) die are kept.
		if (bestmove.isSolitude() && min_hamle == 1)
		{
			int dice_best = calcDice(bestmove.getFrom(0), bestmove.getTo(0));
			for (i = arrhamleler.Count - 1; i >= 0; i--)
			{
				arr = arrhamleler[i].ToString().Trim().Split("/"[0]);
				if (calcDice(int.Parse(arr[0]), int.Parse(arr[1])) != dice_best)
				{
					arrhamleler.RemoveAt(i);
				}
			}
		}
		
		// Stored strings begin with a space because the empty piece after Move.toString's trailing
		// space sorts first: " 0/3 3/6" splits into three pieces, so Length - 1 gives the 2 legs
		// compared with min_hamle.
		for (i = 0; i < arrhamleler.Count; i++)
		{
			string tm = (arrhamleler[i]).ToString();
			arr = tm.Split(" "[0]);
			
			if (arr.Length - 1 == min_hamle)
			{
				List<int[]> src = new List<int[]>();
				for (int t = 0; t < arr.Length; t ++)
				{
					if (arr[t].Length > 1)
					{
						string[] ari = arr[t].Split("/"[0]);
						// Renumbers from the other end: leg 0/3 becomes 25/22, and the bear-off
						// 20/26 becomes 5/0.
						x = 25 - int.Parse(ari[0]);
						y = int.Parse(ari[1]);
						y = y==BEAR_OFF ? 0 : 25 - y;
						src.Add( new int[] {x, y});
					}
				}
				
				
				src.Sort((int[] t1, int[] t2) => t2[0].CompareTo(t1[0]));
				
				
				ArrayList arrsrc = new ArrayList();
				for (int t = 0; t < src.Count; t++)
				{
					arrsrc.Add(src[t][0] + "/" + src[t][1]);
				}
				string[] arr2 = new string[arrsrc.Count];
				arrsrc.CopyTo(arr2);
				
				arrmove.Add(string.Join(" ",arr2));
			}
		}
		string[] arr3 = new string[arrmove.Count];
		arrmove.CopyTo(arr3);
		
		return arr3;
	}
	
	
	private void setupDice(int[] ldice)
	{
		// A double gives four equal dice; otherwise entries 2 and 3 are 0, which stops recurse
		// after two legs.
		dice = new int[4];
		
		dice[0] = ldice[0];
		dice[1] = ldice[1];
		
		if (ldice[0] == ldice[1])
		{
			dice[2] = dice[3] = ldice[0];
		}
		else
		{
			dice[2] = dice[3] = 0;
		}
	}
	
	private void generateMoves()
	{
		bestmove = new Move();
		
		// With different dice both orders are searched, since the first die applied changes which
		// legs the second can make.
		if (dice[2] == 0)
		{
			recurse(theboard, dice, 0, new Move());
			int[] dice2 = new int[4];
			dice2[0] = dice[1];
			dice2[1] = dice[0];
			dice2[2] = 0;
			recurse(theboard, dice2, 0, new Move());
		}
		else
		{
			recurse(theboard, dice, 0, new Move());
		}
	}
	
	private void recurse(string[] board, int[] dice, int dieIndex, Move move)
	{
		string[] arr;
		if (dieIndex == 4 || dice[dieIndex] == 0)
		{
			maybeEnterMove(board, move);
			string tm = move.toString();
			arr = tm.Split(" "[0]);
			// Sorting makes the same legs played in another order produce an identical string.
			Array.Sort(arr);
			
			arrhamleler.Add(string.Join(" " , arr));
			return;
		}
		
		
		int highestBlackPoint = 0;
		int to, i;
		
		int die = dice[dieIndex];
		
		int moveCount = 0;
		// This is the lowest index holding a positive count; calcTo uses it to decide bear-offs.
		highestBlackPoint = calcHighestPointWithBlack(board);
		
		for (i = 0; i <= 24; i++)
		{
			if (int.Parse(board[i]) > 0)
			{
				to = calcTo(i, die, highestBlackPoint);
				
				bool valid = to <= BEAR_OFF && hoserValidate(board, dice[dieIndex], i, to);
				if (valid)
				{
					// Each branch gets its own board copy and Move clone, so sibling branches
					// never see each other's legs.
					string[] newBoardState = (string[])board.Clone();
					makeMove(newBoardState, i, to);
					
					Move newMove = move.getClone();
					newMove.add(i, to);
					
					if (newMove.noOfMoves() > min_hamle)
					{
						min_hamle = newMove.noOfMoves();
					}
					if (newMove.noOfMoves() == 1)
					{
						arrhamleler_tek.Add(newMove);
					}
					
					recurse(newBoardState, dice, dieIndex + 1, newMove);
					moveCount = moveCount + 1;
				}
			}
		}
		
		// A sequence that has started but cannot continue is flagged solitude and recorded as
		// partial; an empty sequence with no legal leg records nothing.
		if (moveCount == 0 && move.noOfMoves() > 0)
		{
			move.markAsSolitude();
			maybeEnterMove(board, move);
		}
	}
	
	private int calcHighestPointWithBlack(string[] board)
	{
		int i = 0;
		int highestBlackPoint = 0;
		
		// Stops at the first index with a positive count and returns it, or 25 if none of 0 to 24
		// has one.
		for (i = 0; i <= 24 && int.Parse(board[i]) <= 0; i++)
		{
			highestBlackPoint = i;
		}
		return i;
	}
	
	private int calcTo(int from, int die, int highestBlackPoint)
	{
		// Example: if the lowest occupied index is 20, toNorm is 5, so a 6 maps every checker to
		// BEAR_OFF; with a 4, 20 reaches 24, 21 reaches 25 (turned into BEAR_OFF) and 22 gets 99.
		int to = from + die;
		int toNorm = 25 - highestBlackPoint;
		
		if (toNorm < die)
		{
			to = BEAR_OFF;
		}
		else
		{
			if (to >= BEAR_OFF)
			{
				to = 99;
			}
			if (to == 25)
			{
				to = BEAR_OFF;
			}
		}
		return to;
	}
	
	private bool hoserValidate(string[] board, int die, int m1, int m2)
	{
		int toNorm;
		int hiNorm = -1;
		int _direction = 1;
		if (int.Parse(board[m1]) > 0)
		{
			toNorm = 0;
			// White
			
			if (m2 > BEAR_OFF)
			{
				return false;
			}
			if (m2 == 25)
			{
				return false;
			}
			// While entry 0 is nonzero, only checkers on index 0 may move.
			if (int.Parse(board[toNorm]) != 0 && m1 != 0)
			{
				return false;
			}
			
			int i;
			for (i = 0; i <= 24 && hiNorm == -1; i++)
			{
				if (int.Parse(board[i]) > 0)
				{
					hiNorm = i;
				}
			}
			// Bearing off needs the lowest occupied index above 18, then either the exact point 25
			// minus the die or, when that point lies below every checker, the lowest occupied one;
			// with a 6 and the lowest checker on 20, only 20 passes.
			if (m2 == BEAR_OFF)
			{
				int min = 25 - die;
				bool inside = hiNorm > 18;
				
				bool mEqualsMin = m1 == min;
				bool minLessThanHi = min < hiNorm;
				bool mEqualsHi = m1 == hiNorm;
				
				bool beyondMin = mEqualsMin || minLessThanHi && mEqualsHi;
				
				return inside && beyondMin;
			}
		}
		else
		{
			// Black
			return false;
		}
		
		
		// Ordinary legs must advance by exactly the die and cannot land where the count is -2 or
		// lower.
		if ((m2 - m1) != (die * _direction))
		{
			return false;
		}
		if ((int.Parse(board[m2]) * _direction) < -1)
		{
			return false;
		}
		return true;
	}
	
	private void makeMove(string[] board, int from, int to)
	{
		// A lone opposing checker (-1) is hit: entry 25 drops by one and the point is cleared
		// before the mover lands.
		if (int.Parse(board[to]) == -1)
		{
			board[25] = (int.Parse(board[25]) - 1).ToString();
			board[to] = "0";
		}
		board[from] = (int.Parse(board[from]) - 1).ToString();
		board[to] = (int.Parse(board[to]) + 1).ToString();
	}
	
	private void maybeEnterMove(string[] board, Move move)
	{
		string tm = move.toString();
		string[] arr=tm.Split(" "[0]);
		Array.Sort(arr);
		tm =string.Join(" ",arr);
		arrhamleler.Add(tm);
		
		// Between two one-die partial sequences, the one whose first leg uses the larger die is
		// kept; in any other case this move replaces bestmove.
		if (bestmove.isSolitude() && move.isSolitude())
		{
			int bestdice = calcDice(bestmove.getFrom(0), bestmove.getTo(0)); // In a doublet, both dice are equal
			int newdice = calcDice(move.getFrom(0), move.getTo(0));
			if (newdice > bestdice)
			{
				bestmove = move.getClone();
			}
		}
		else
		{
			bestmove = move.getClone();
		}
	}
	
	private int calcDice(int from, int to)
	{
		// BEAR_OFF is 26, one past 25, so a bear-off counts one less: 20/26 is a 5.
		int die = to - from;
		if (to == BEAR_OFF)
		{
			die--;
		}
		return die;
	}
}



public class Move
{
	/// <summary>
	/// Flat list of from/to pairs; index counts entries, so noOfMoves is index / 2.
	/// </summary>
	private List<int> leg = new List<int>();
	private int index;
	private bool solitude;
	
	public Move()
	{
		this.index = 0;
		this.leg = new List<int>();
		this.solitude = false;
	}
	public Move(int theindex, List<int> theleg, bool thesolitude)
	{
		this.index = theindex;
		this.leg = new List<int>();
		this.solitude = thesolitude;
		if (theleg != null)
		{
			this.leg =new List<int>(theleg);
		}
	}
	
	public void markAsSolitude()
	{
		solitude = true;
	}
	
	public void add(int from, int to)
	{
		leg.Add(from);
		index=index+1;
		
		leg.Add(to);
		index=index+1;
	}
	
	public int noOfMoves()
	{
		return (index / 2);
	}
	
	public int getFrom(int at)
    {
        return leg[at * 2];
    }
    
	public int getTo(int at)
	{
		return leg[at * 2 + 1];
	}
	
	public bool isSolitude()
	{
		return solitude;
	}
	
	public Move getClone()
	{
		return new Move(index, leg, solitude);
	}
	
	public string toString()
	{
		string returnstring = string.Empty;
		for (int i = 0; i < noOfMoves(); i++)
		{
			returnstring = returnstring + string.Empty + (getFrom(i)) + "/" + (getTo(i)) + " ";
		}
		return returnstring;
	}
    
}
