/*
 * Plays a die's rolling sprite frames by elapsed physics time and then shows the final face for
 * its number. When changeItem has set another DiceNew, that one's frames and faces are used
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class DiceNew : MonoBehaviour {
	/// <summary>
	/// About 30 frames per second. length is frames × 0.033, so 30 frames last 0.99 s.
	/// </summary>
	float frameDuration = 0.033f;
	bool playAnimation;
	public Sprite[] lastImages;
	public Sprite[] frames;
	public Image image;
	public float length;
	public int framecount;
	int currentFrame;
	public int no;


	// Use this for initialization


	void Awake(){
		image = GetComponent<Image> ();
		this.framecount = frames.Length;
		this.length = frames.Length * this.frameDuration;
	}
	public void setAsPlayed(bool b){
		if (b) {
			image.DOFade (0.5f, 0.3f);						
		} else {
			image.DOFade (1f, 0.3f);						
		}

	}
	public void changeItem(DiceNew item){
		loadedItem = item;
	}
	DiceNew loadedItem;
	float delta = 0f;
	void FixedUpdate(){
		delta += Time.fixedDeltaTime;
		if (playAnimation) {
			// The frame index comes from elapsed time, for example delta 0.1 → frame 3. Skipped
			// physics steps therefore skip frames instead of slowing the roll.
			currentFrame = (int)(delta / frameDuration);
			if (currentFrame < this.framecount) {
				if (loadedItem != null) {
					image.sprite = loadedItem.frames [currentFrame];
				} else {
					image.sprite = this.frames [currentFrame];
				}
			} else {
				playAnimation = false;
				changeImage (no);
			}
		}
	}

	public void changeImage(int i){
		try {		
			if (loadedItem != null) {
				// Faces 1 to 6 map to indices 0 to 5. An out-of-range number is caught and logged.
				image.sprite=loadedItem.lastImages[i-1];
			} else {
				image.overrideSprite = lastImages [i - 1];
			}
		} catch (System.Exception ex) {
			Debug.Log ("ITEM ERROR: " + i);
		}
	}

	/// <summary>
	/// Clearing overrideSprite lets the sprite frames show again. Resetting delta restarts the
	/// FixedUpdate timing from frame 0.
	/// </summary>
	public void play(int no){
		image.DOFade (1, 0f);
		this.no = no;
		image.overrideSprite = null;
		currentFrame = 0;
        delta = 0;
		playAnimation = true;
	}

	/// <summary>
	/// A coroutine variant that steps one frame per WaitForSeconds, restarting itself for each
	/// frame.
	/// </summary>
	IEnumerator playFrame(){
		if (loadedItem != null) {
			image.sprite = loadedItem.frames [currentFrame];		
		} else {
			image.sprite = this.frames [currentFrame];
		}			
		yield return new WaitForSeconds (this.frameDuration);
		currentFrame++;
		if (currentFrame < this.framecount) {
			StartCoroutine (playFrame());
		} else {			
			changeImage (no);
		}
	}
}
