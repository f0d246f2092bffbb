/*
 * Drives the hit-and-destroy game loop: it plays hit, bone and voice sounds, animates the mouths
 * while a voice line plays, keeps level progress and the destroyed count in PlayerPrefs, reports
 * both to leaderboards when signed in, and schedules interstitial ads. Clearing a level shows the
 * level-cleared objects and blocks clicks through the static stopTakingClick flag. Three seconds
 * later OffLevel unblocks clicks, and NewLevel shows the new-level objects for two seconds.
 * Several counters are static, so every instance shares them.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Level n needs n times this many hits, as the progress-bar fill in Start shows.
	/// </summary>
	public static int requiredHits=20;
	/// <summary>
	/// Index of the next hit clip. It is static, so the cycle carries on across instances.
	/// </summary>
	private static int soundCount=0;
	public GameObject destroyedParticle;
    public AudioClip[] hit;
    public AudioClip[] boneBreaking;
    public AudioSource boneBreak;
    public AudioSource destroyed;
    AudioSource audioSource;
    public AudioClip[] hitVoiceOvers;
    public AudioClip[] freeVoiceOvers;
    public AudioSource voiceOver;
    public AudioClip[] voiceOvers;
	public AudioClip[] boneShowing;
	public AudioSource boneShown;
	public Sprite[] expressions;
	public Sprite[] talkingExpressions;
	/// <summary>
	/// Shared by TalkingExpressions and ChangeExpressions, so each one continues from wherever the
	/// other left off.
	/// </summary>
	private static int expressionCount=0;
	/// <summary>
	/// Two mouth renderers, filled elsewhere. Update skips a slot while it is null.
	/// </summary>
	public static SpriteRenderer[] mouth=new SpriteRenderer[2];
	// Use this for initialization

	void Awake(){
		audioSource=gameObject.GetComponent<AudioSource> ();
	}
	void Start () {
		DestroyedText ();
        // Fill is the fraction of this level's hits done: at Level 2 with 10 total hits, 10 / (2 *
        // 20) = 0.25 of the bar.
        DisplayLevelNumber((float)(PlayerPrefs.GetInt("totalHits")) / (PlayerPrefs.GetInt("Level") * requiredHits));
    }

	/// <summary>
	/// Plays hit clips in order and wraps around: with four clips the index runs 0, 1, 2, 3, 0.
	/// </summary>
	public void Hit () {
        audioSource.PlayOneShot(hit[soundCount]);
		
		if(soundCount<hit.Length-1){
			soundCount=soundCount+1;
		}else{
			soundCount=0;
		}
	}

	public GameObject[] levelCleared;
	public Text levelNumber;
	public Text destroyedText;
    public int totalBones;
    public Image levelBar;
    public GameObject[] clickedParticle;
    public GameObject[] newLevel;
	public static bool stopTakingClick=false;
	public static bool levelClearedBool=false;
	public void LevelCleared(){

		ButtonController.ArrayStatus(levelCleared,true);
		PlayerPrefs.SetInt ("Level",PlayerPrefs.GetInt("Level")+1);
		PlayerPrefs.SetInt ("totalHits",0);
		PlayerPrefs.Save ();
		levelNumber.text="Level : " + PlayerPrefs.GetInt("Level");
		Invoke ("OffLevel", 3f);
		stopTakingClick = true;
		levelClearedBool = true;
		// The reward uses the level already incremented above, so clearing level 4 pays 10 * 5 =
		// 50 coins.
		ButtonController.UpdateCoins(10 * PlayerPrefs.GetInt("Level"));

		if(Social.localUser.authenticated) {
			Social.ReportScore(PlayerPrefs.GetInt ("Level"), GPGSIds.leaderboard_level, (bool success) => {
				
			});




		}
		// Below level 10 an ad follows only when the new level is odd (level 3: (3-1)%2 is 0, so
		// an ad; level 4: none). From level 10 on, every clear shows one.
		if(PlayerPrefs.GetInt ("Level")<10){
			if((PlayerPrefs.GetInt("Level")-1)%2==0){
				Ad ();
			}

		}else{
			Ad ();
		}




	}
	/// <summary>
	/// Tries each ad source in a fixed order and shows the first one that is ready. Each source
	/// found not ready is asked to load an ad so a later call can use it. Audio is muted only on
	/// the last branch.
	/// </summary>
	void ShowAd(){
		
		
		
		if(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameLoopEnd)) {
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameLoopEnd);
			
		} else {

			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameLoopEnd);

			if(AdMob.IsInterstitialReady()){
				AdMob.ShowInterstitial();
			}else{

				if (AppLovin.HasPreloadedInterstitial ()) {
					AppLovin.ShowInterstitial ();
					// The interstitial was displayed.
			} else {
				AppLovin.PreloadInterstitial ();



				if (Advertisement.IsReady ()) {
					Advertisement.Show ();
				} else {
					if (Vungle.isAdvertAvailable (VungleScript.vunglePlacementID)) {
						Vungle.playAd (VungleScript.vunglePlacementID);
						AudioListener.volume=0;
					}


				}}
			}




		}

	}
	/// <summary>
	/// Every ad request goes through here, and Invoke delays ShowAd by two seconds.
	/// </summary>
	public void Ad(){
		Invoke ("ShowAd", 2f);
	}
	public void NewLevel(){
		ButtonController.ArrayStatus(newLevel,true);
		Invoke ("OffNew", 2f);
	}
	void OffNew(){
		ButtonController.ArrayStatus(newLevel,false);

	}
	public void SpawnAgain(){

		NewLevel ();
		FindObjectOfType<ButtonController> ().SpawnAgain(ButtonController.characterNumber);


	}
	void OffLevel(){
		levelClearedBool = false;
		NewLevel ();
		ButtonController.ArrayStatus(levelCleared,false);
		stopTakingClick = false;
	}

	public void DisplayLevelNumber(float fillNumber){
		levelNumber.text = "Level : " + PlayerPrefs.GetInt("Level");
		levelBar.fillAmount = fillNumber;

	}
	public void BoneBreak(){
		// Skipped while a voice line plays. BoneShown, by contrast, still plays its bone clip and
		// skips only the voice line.
		if(!voiceOver.isPlaying){
			boneBreak.PlayOneShot (boneBreaking [Random.Range (0, boneBreaking.Length)]);
		}

	}
	public void BoneShown(){
		if(!voiceOver.isPlaying){
			VoiceOver (2);
		}
		boneShown.PlayOneShot (boneShowing[Random.Range (0, boneShowing.Length)]);
	}
	public void Detroyed(){
		PlayerPrefs.SetInt ("Destroyed", PlayerPrefs.GetInt ("Destroyed") + 1);
		PlayerPrefs.Save ();
		DestroyedText ();
        destroyedParticle.SetActive(true);
        // Index 6 is read here and index 2 in BoneShown, so voiceOvers needs at least seven clips.
        VoiceOver (6);
        
        destroyed.Play();

		if(Social.localUser.authenticated) {
			Social.ReportScore(PlayerPrefs.GetInt ("Destroyed"), GPGSIds.leaderboard_destroyed, (bool success) => {

			});




		}
		// Every third destroy (3, 6, 9, ...) requests an ad.
		if(PlayerPrefs.GetInt ("Destroyed") % 3 == 0){
			Ad ();
		}
	}

	void DestroyedText(){
		destroyedText.text = "" + PlayerPrefs.GetInt("Destroyed");
	}
	// Update is called once per frame
	void Update () {
		// When both mouths exist, each frame advances the shared counter twice, so the two mouths
		// show consecutive talking frames.
		if(voiceOver.isPlaying){
			if(mouth[0]!=null){
				TalkingExpressions (0);
			}
			if(mouth[1]!=null){
				TalkingExpressions (1);
			}
		}
	}
	public void TalkingExpressions(int number){
		// The counter is incremented before indexing, so after a reset the next frame shows
		// element 1. Element 0 appears only on the frame that wraps.
		if(expressionCount<talkingExpressions.Length-1){
			mouth[number].sprite=talkingExpressions[expressionCount=expressionCount+1];

		}else{
			expressionCount=0;
			mouth[number].sprite=talkingExpressions[expressionCount];
		}}
	public void ChangeExpressions(int number){
		if(!voiceOver.isPlaying){
			// Shows the current frame first and then advances, the reverse of TalkingExpressions.
			mouth[number].sprite=expressions[expressionCount];

			if(expressionCount<expressions.Length-1){
				expressionCount=expressionCount+1;

			}else{
				expressionCount=0;

			}
		}
	}

	public void StopVoice(){
		voiceOver.Stop ();
	}
	public void VoiceOver(int index){
		voiceOver.PlayOneShot (voiceOvers [index]);
	}
	public void HitVoice(){
		if(!voiceOver.isPlaying){
			voiceOver.PlayOneShot (hitVoiceOvers[Random.Range(0,hitVoiceOvers.Length)]);
		}
	}
	public void FreeVoice(){
		if(!voiceOver.isPlaying){
		
			voiceOver.PlayOneShot (freeVoiceOvers [Random.Range(0,freeVoiceOvers.Length)]);
		}
	}
}
