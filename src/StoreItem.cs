/*
 * Serializable data record with price, qty, name, id and isgift fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class StoreItem {

	public int price ;

	public int qty;

	public string name ;

	public int id ;
	
	public int isgift ;

}
