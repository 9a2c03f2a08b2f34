/*
 * Lists season rewards from the settings: the first three entries fill the rank 1 to 3 slots, and
 * each later entry adds a row for a rank range to the scroller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

public class Popup_SeasonRewards : MonoBehaviour {

	MainDelegate closeListener = null;

	public Text rank1Reward;
	public Text rank2Reward;
	public Text rank3Reward;

	public Text rank1Rank;
	public Text rank2Rank;
	public Text rank3Rank;

	public GameObject scroller;
	public GameObject listPrefab;

	public void close () {
		if(GetComponentInParent<Popup>()!=null){
			if(closeListener!=null){
				closeListener();
			}
			PopupManager.closePops();
		}
	}

	void Start () {

		GetComponent<Popup>().show();

		rank1Rank.text = LocalizedString.getText (Lang.Texts.rank) + " #1";
		rank2Rank.text = LocalizedString.getText(Lang.Texts.rank) + " #2";
		rank3Rank.text = LocalizedString.getText(Lang.Texts.rank) + " #3";

		// With fewer than three entries, the remaining podium texts keep their scene values.
		for(int i = 0; i < Vars.Instance.settings.SeasonRewards.Count; i++)
		{
			KeyValuePair<int,int> kvp = Vars.Instance.settings.SeasonRewards[i];

			if(i == 0)
			{
				rank1Reward.text = ""+Utils.thousandSeperator(kvp.Value);
			}
			if(i == 1)
			{
				rank2Reward.text = ""+Utils.thousandSeperator(kvp.Value);
			}
			if( i == 2)
			{
				rank3Reward.text = ""+Utils.thousandSeperator(kvp.Value);
			}

			if(i > 2)
			{
				GameObject obj = Instantiate(listPrefab, scroller.transform);
				SeasonRewardListCell cell = obj.GetComponent<SeasonRewardListCell>();

				// A row's range starts one after the previous entry's Key and ends at its own Key.
				// If entry 2 has Key 3 and entry 3 has Key 10, the row reads Rank 4-10.
				cell.rank.text = LocalizedString.getText(Lang.Texts.rank) + " " + (Vars.Instance.settings.SeasonRewards[i - 1].Key+1) + "-" + kvp.Key;
				cell.Reward.text = "" + Utils.thousandSeperator(kvp.Value);

				// Scale is reset to 1 after parenting under the scroller.
				obj.transform.localScale = new Vector3(1,1,1);
			}
		}
	}
}
