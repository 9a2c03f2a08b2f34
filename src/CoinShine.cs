/*
 * Makes a sparkle jump between preset local positions at random sizes, replaying its animation
 * after a random pause until disable is set.
 */
using UnityEngine;

public class CoinShine : MonoBehaviour {
    public Vector2[] positions;
    public Vector2 lastPosition;
    public bool disable;
	// Use this for initialization
	void Start () {
	
	}
	public void shine(){
        // Drops any pending scheduled call so that a direct call does not leave two shine loops
        // running.
        CancelInvoke("shine");

        Vector2 newPos= Vector2.zero;
        // Tries up to 100 random picks for a spot other than the last one. If every pick matches,
        // as with a single position, the sparkle stays put.
        for (int i = 0; i < 100; i++)
        {
            newPos = positions[UnityEngine.Random.Range(0, positions.Length)];
            if (newPos != lastPosition)
            {
                break;
            }
        }

        lastPosition = newPos;
        transform.localPosition = newPos;
        float rnd=Random.Range(0.5f, 1.5f);
        transform.localScale = new Vector3(rnd, rnd);
        // Restarts the coinShine state from time 0 on any layer.
        GetComponent<Animator>().Play("coinShine", -1, -0f);
    }
    public void OnAnimationEnd()
    {
        // The next shine follows 0.5 to 5 seconds after the animation ends.
        if(!disable)
            Invoke("shine", Random.Range(0.5f, 5f));
            
    }

	// Update is called once per frame
	void Update () {
	
	}
}
