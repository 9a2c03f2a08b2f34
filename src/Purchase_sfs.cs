/*
 * Carries purchase request data as public fields, plus a tournament purchase callback that takes
 * an int. It has no behaviour of its own.
 */
using UnityEngine;

public class Purchase_sfs {

    public string version;

    public int productId;

    public string request_id;

    public string amount;
    public string currency;

    public int p;
    public string o;
    public string s;

    public System.Action<int> tournamentBuySuccess;

    public int troomid;

}
