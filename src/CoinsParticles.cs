/*
 * Flies a burst of coin images from one UI object to another along a curved path, spawning them
 * one at a time. run sets how many coins to spawn and stores the completion action. startAnimation
 * then spawns one coin, jittered around the source, halfway and target points, and reschedules
 * itself until the count runs out. Each finished coin fades out and is destroyed in complete,
 * which fires the stored action once few enough children remain.
 */
using UnityEngine;
using DG.Tweening;  
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinsParticles : MonoBehaviour {
	public GameObject obj_from;
	public GameObject obj_to;
	public GameObject obj_halfway;
	public AudioClip sound;
	public AudioClip sound_end;

	/// <summary>
	/// Coins still to spawn. startAnimation decrements it, and stop zeroes it.
	/// </summary>
	int particleCount=0;
	GameObject[] particles;
	public Ease ease;
	UnityAction sendCompleted;
	GameObject particle;

	// Use this for initialization
	void Start () {
	}

	public void stop(){
		// Unity's overloaded comparison makes this false once the component has been destroyed.
		if (this != null) {
			CancelInvoke ("startAnimation");
			particleCount = 0;
			gameObject.SetActive (false);
		}
	}
	public void run(int bonus,UnityAction completed=null){
		sendCompleted = completed;
		// Bonus is capped at 10. Zero or a negative value picks a random 5 to 14 coins, because
		// the integer Range excludes its maximum.
		if (bonus>10)
			bonus = 10;
		
		if (bonus <= 0) {
			particleCount = UnityEngine.Random.Range (5, 15);	
		} else {
			particleCount = bonus;
		}

		startAnimation ();
	}

	void startAnimation(){
		
		gameObject.SetActive (true);
		particleCount--;
		Utils.playSound (sound);
		// Jitter radius: ±40 around the source and target, and ±160 horizontally but ±40
		// vertically around the halfway point.
		float rndValue=40f;
		GameObject coin = Utils.addGameObject ("Coin", gameObject);
		Vector3 v_start = new Vector3 (
			UnityEngine.Random.Range (obj_from.transform.localPosition.x- rndValue, obj_from.transform.localPosition.x + rndValue),
			UnityEngine.Random.Range (obj_from.transform.localPosition.y - rndValue, obj_from.transform.localPosition.y + rndValue),0);
		Vector3 v_end = new Vector3 (
			UnityEngine.Random.Range (obj_to.transform.localPosition.x- rndValue, obj_to.transform.localPosition.x + rndValue),
			UnityEngine.Random.Range (obj_to.transform.localPosition.y - rndValue, obj_to.transform.localPosition.y + rndValue),0);

		Vector3 v_halfway = new Vector3 (
			UnityEngine.Random.Range (obj_halfway.transform.localPosition.x- rndValue*4, obj_halfway.transform.localPosition.x + rndValue*4),
			UnityEngine.Random.Range (obj_halfway.transform.localPosition.y - rndValue, obj_halfway.transform.localPosition.y + rndValue),0);

		coin.transform.localPosition = v_start;
		float rnd = 1f;
		coin.transform.localScale= new Vector3(rnd,rnd,rnd);
        // A zero-duration tween applies the random rotation at once. In the same way, the fade to
        // 0 hides the coin before it fades in over 0.5 s.
        coin.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f)), 0);
        coin.GetComponent<Image>().DOFade(0f, 0f);
        coin.GetComponent<Image>().DOFade(1f, 0.5f);



		// Catmull-Rom path through the jittered halfway point to the target over 1.5 s. The coin
		// starts at v_start.
		coin.transform.DOLocalPath(new [] { v_halfway, v_end }, 1.5f, PathType.CatmullRom).SetEase (ease).OnComplete(()=>{
            complete(coin);
		});


		// Gaps between spawns are random, from 0.01 to 0.2 s.
		if (particleCount > 0)
			Invoke ("startAnimation", UnityEngine.Random.Range (0.01f, 0.2f));
	}

	void particleAnimationsCompleted(){	
		if (sendCompleted != null) {			
			sendCompleted ();
		}
	}
	void complete(GameObject coin){
        coin.GetComponent<Image>().DOFade(0f, 0.5f).OnComplete(()=>{
            Destroy(coin);
            // The completion action runs when the child count is 4 or fewer after a coin's
            // fade-out. The stored sendCompleted is reused each time.
            if (transform.childCount <= 4)
            {
                particleAnimationsCompleted();
                return;
            }
        });

		// The end sound plays only while more coins are still to be spawned.
		if (particleCount > 0)
			Utils.playSound (sound_end);
	}
}
