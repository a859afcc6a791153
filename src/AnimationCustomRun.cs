/*
 * Debug IMGUI panel for the legacy Animation on this GameObject. The left column shows a loop
 * toggle and one button per clip, and clicking a clip button plays that clip at once. The right
 * column starts or stops recording and, when not recording, replays the recorded clip names in
 * sequence. Every playback also restarts the default animation of each playSynced object after its
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationCustomRun : MonoBehaviour {
	/**	Список объектов, анимации которых будут проигрываться
	 * 	одновременно с основной анимацией элемента.
	 */
	[System.Serializable]
	public class AnimatedObject{
		public GameObject animatedObject;
		public float delayBeforeAnimate;
	}
	public AnimatedObject[]playSynced;
	
	public Vector2 leftColumn = new Vector2(0f, 90f);
	public Vector2 rightColumn = new Vector2(150f, 90f);
	private bool working;
	public bool makeLoop;
	bool isRecording;
	ArrayList playingQueue = new ArrayList();
	ArrayList stateList = new ArrayList();
	// Use this for initialization
	void Start () {
		// Unity objects convert to bool, so this is false when no Animation component is attached,
		// and the panel then draws nothing.
		working = (bool) GetComponent<Animation>();
		
		if(!working) return;
		
		foreach(AnimationState s in animation){
			stateList.Add(s);
		}
	}
	
	void OnGUI(){
		if(!working) return;
		
		bool[] isClicked = new bool[stateList.Count];
		
		Rect clipBtnRect = new Rect(leftColumn.x, leftColumn.y + 5, 100f, 30f);
		Rect btnRect = new Rect(rightColumn.x, rightColumn.y, 150f, 30f);
		
		string caption = isRecording ? "Stop Recording ["+playingQueue.Count+"]" : "Start Recording";
		bool recordClicked = GUI.Button(btnRect, caption);
		if(recordClicked){ isRecording = !isRecording; }
		
		btnRect.y += 32f;
		// Because of short-circuiting, the Play button is drawn only when not recording and at
		// least one clip was recorded.
		bool playClicked = !isRecording && playingQueue.Count > 0 && GUI.Button(btnRect, "Play");
		// The toggle is hidden while recording, and makeLoop reads false then.
		makeLoop = !isRecording && GUI.Toggle(clipBtnRect, makeLoop, "Make loop");
		
		// This undoes the toggle's 5-pixel offset. With leftColumn (0, 90), the toggle sits at y
		// 95 and the clip buttons at 122, 154 and so on.
		clipBtnRect.y -= 5;
		
		for(int i=0; i<stateList.Count; i++){
			clipBtnRect.y += 32f;
			isClicked[i] = GUI.Button(clipBtnRect, ((AnimationState) stateList[i]).clip.name);
		}
		
		// isRecording was already flipped above, so switchRecording sees the new state.
		if(recordClicked){ switchRecording(); }
		if(playClicked){ playQueue(); }
		playSelected(isClicked);
	}
	
	void switchRecording(){
		// Starting a recording stops playback and discards the previous queue. Stopping a
		// recording keeps the queue for Play.
		if(isRecording){
			animation.Stop();
			playingQueue.Clear();
		}
	}
	
	void playQueue(){
		animation.Stop();
		
		foreach(string id in playingQueue){
			animation.PlayQueued(id, QueueMode.CompleteOthers);
			// playSyncedAnimations stops all coroutines first, so only the last iteration's
			// delayed starts remain, and they are timed from the click rather than from each
			// queued clip.
			playSyncedAnimations();
		}
	}

	void playSyncedAnimations(){
		StopAllCoroutines();
		
		if(playSynced == null || playSynced.Length == 0){
			return;
		};
		
		foreach(AnimatedObject o in playSynced){
			if(o == null || o.animatedObject.animation == null) continue;			
			StartCoroutine(playAfterDelay(o));
		}
		
	}
	
	IEnumerator playAfterDelay(AnimatedObject o){
		yield return new WaitForSeconds(o.delayBeforeAnimate);
		o.animatedObject.animation.Rewind();
		o.animatedObject.animation.Play();
	}
	
	void playSelected(bool[] clicked){
		for(int i=0; i<stateList.Count; i++){
			if(!clicked[i]) continue;
						
			
			AnimationClip selectedClip = (stateList[i] as AnimationState).clip;
			
			if(isRecording){
				playingQueue.Add(selectedClip.name);
			}
			
			animation.Stop();
			animation.clip = selectedClip;
			
			if(makeLoop){
				animation.wrapMode = WrapMode.Loop;
			}else{
				animation.wrapMode = WrapMode.Default;
			}
			
			animation.Rewind();
			animation.Play();
			
			playSyncedAnimations();
			// Only the first clicked clip is handled.
			break;
		}
	}
}
