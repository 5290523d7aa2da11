/*
 * Fades a full-screen UI sprite by tweening its alpha with iTween from whatever value it has now,
 * where 1 covers the screen and 0 clears it; every tween step calls UpdateFade to apply the value.
 */
using UnityEngine;

public class Fader : MonoBehaviour {
	public UISprite FaderSprite;
	
	// Update is called once per frame
	void Update () 
	{
	
	}

 public void FadeOut(float inSeconds)
 {
   iTween.ValueTo(this.gameObject, iTween.Hash("from",FaderSprite.alpha,"to", 1.0F , "time", inSeconds, "onupdate", "UpdateFade"));

 }
 
 public void FadeIn(float inSeconds)
 {
   iTween.ValueTo(this.gameObject, iTween.Hash("from",FaderSprite.alpha,"to", 0.0F, "time", inSeconds, "onupdate", "UpdateFade"));

 }
 
 public void FadeOutIn(float inSeconds)
 {
   // Once alpha reaches 1, iTween calls FadeIn with the same duration, so the round trip takes
   // twice inSeconds.
   iTween.ValueTo(this.gameObject, iTween.Hash("from",FaderSprite.alpha,"to", 1.0F , "time", inSeconds, "onupdate", "UpdateFade", "oncomplete", "FadeIn", "oncompleteparams", inSeconds));
 }

 public void UpdateFade(float alpha)
 {
	 FaderSprite.alpha = alpha;
 }	
}
