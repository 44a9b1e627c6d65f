/*
 * Keeps the sound switches and a top-three score table in PlayerPrefs, under fxenabled,
 * musicenabled and score_0 to score_2, and loads them in Awake.
 */
using UnityEngine;

public class Preferences : MonoBehaviour {

	public int[] score = new int[3];
	public int lastScore;

	public bool musicEnabled;
	public bool fxEnabled;
	
	public int gamecenterscore;
	
	private const string fxkey = "fxenabled";
	private const string musickey = "musicenabled";
	private const string scorekey = "score_";
	
	private static Preferences instance;

	public static Preferences Instance{
		get{
			return instance;
		}
	}
	
	void Awake(){
		instance = this;
		LoadConfigs ();
	}
	
	public void LoadConfigs(){
		// Reads back only when every key exists; otherwise it writes defaults of sound on and the
		// current score array.
		if (CheckConfigs ()) {
			fxEnabled = PlayerPrefs.GetInt (fxkey) == 1;
			musicEnabled = PlayerPrefs.GetInt (musickey) == 1;
			for(int i = 0; i < score.Length;i++){
				score[i] = PlayerPrefs.GetInt(scorekey+i.ToString());
			}
		} else {
			fxEnabled = true;
			PlayerPrefs.SetInt(fxkey, 1);
			musicEnabled = true;
			PlayerPrefs.SetInt(musickey, 1);
			for(int i = 0; i < score.Length;i++){
				PlayerPrefs.SetInt(scorekey+i.ToString(),score[i]);
			}
		}
		
	}
	
	public bool CheckConfigs(){
		bool fx = PlayerPrefs.HasKey(fxkey);
		
		bool music = PlayerPrefs.HasKey(musickey);
		int i=0;
		bool scores = true;
		for(i = 0; i < score.Length && scores;i++){
			if(!PlayerPrefs.HasKey(scorekey+i.ToString())){
				scores =false;
			}
		}
		return fx && music && scores;
	}
	public void SaveConfigs(){
		
		if (fxEnabled) {
			PlayerPrefs.SetInt (fxkey, 1);
		} else {
			PlayerPrefs.SetInt (fxkey, 0);
		}
		
		if (musicEnabled) {
			PlayerPrefs.SetInt (musickey, 1);
		} else {
			PlayerPrefs.SetInt (musickey, 0);
		}
		for(int i = 0; i < score.Length;i++){
			PlayerPrefs.SetInt(scorekey+i.ToString(),score[i]);
		}
	}
	
	
	
	public void InsertScore(int insertion){
		int x = 0;
		bool inserted = false;
		// Keeps the table in descending order. Inserting 250 into [300,200,100] shifts 200 down
		// and gives [300,250,200]. The test is strict, so a tie lands below the equal entry and a
		// 0 never enters an all-zero table. Nothing is saved here; CallGameEnd calls SaveConfigs
		// next.
		for(x = 0; x < score.Length && !inserted;x++){
			if(score[x] < insertion){
				for(int i= score.Length-1; i>x;i--){
					score[i]= score[i-1];
				}
				score[x] = insertion;
				inserted = true;
			}
		}
		lastScore = insertion;
		if(Main.Instance.isGameCenterEnabled()){
			

		}
		
	}
}
