/*
 * Runs a game's menus, character spawning, coin shop, ads, in-app purchases and leaderboard from
 * UI button handlers. EnablePannel is the hub: it hides every panel, tool, spawned clone and menu
 * figure, stops the voice-over and then shows one panel, while EnableGamePlay builds on it to
 * bring back the clones and the chosen tool. Coins and ownership flags live in PlayerPrefs
 * ("Coins", "Hats"+index, "Gloves"+index, "Shoes"+index, "Item"+index), and a flag of 0 means not
 * owned. The shop keeps a browsed index and an equipped index per category: the Next and Back
 * handlers move the browsed one and Select copies it into the equipped one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;


public class ButtonController : MonoBehaviour
{ 
    //Character
    public GameObject[] characters;
    /// <summary>
    /// Slot 0 holds the instance of characters[0] and slot 1 the instance of characters[1]. Start
    /// fills both with `empty`, which Play, EmptyCharacters and CharacterNumber treat as "no
    /// character spawned".
    /// </summary>
    public GameObject[] clones=new GameObject[2];
    private MyIAPManager inAppScript;
    public static int selectedCharacter;
    public GameObject placedCharacter;
    //Character


	//Buttons
	public GameObject gamePlayPannel, pausePannel, upgradePannel, inAppPannel, itemsPannel, mainMenuPannel,characterSelectionPannel;
	//Buttons

	//HatsPrice
	public GameObject[] hatButtons;
	/// <summary>
	/// Each button array is used by index: 0 is shown when the browsed item is not owned, 1 when it
	/// is owned but not equipped, and 2 when it is equipped.
	/// </summary>
	public GameObject[] glovesButtons;
	public GameObject[] shoesButtons;
	/// <summary>
	/// The *Move values are the item being browsed in the shop, and the others are the equipped
	/// item, which only Select sets; all are static, so they are shared across instances.
	/// </summary>
	public static int selectedHatMove, selectedGlovesMove,selectedShoesMove,selectedHat,selectedGloves,selectedShoes;
	public int[] hatsPrices;
	public int[] glovesPrices;
	public int[] shoesPrices;
	public Text hatsPriceText, glovesPriceText, shoesPriceText;
	public Sprite[] hats,gloves,shoes;
	//HatsPrice

	//SpecifpriceTag
	public int[] itemsPrices;
	public Text[] itemPrice;
	public GameObject notEnoughCoins;
	/// <summary>
	/// Pause captures these and Resume writes them back to Time.
	/// </summary>
	float timeScale,fixedDeltaTime;
	public GameObject item;
	public Sprite[] itemSprites;
	bool itemSelected;
	//SpecifpriceTag

	//CoinManager
	public StickMan placedStickman;
	public Text coinsText;
	public int toolNumber = 0;
	public GameObject[] tools;
	/// <summary>
	/// Decides whether EnableGamePlay shows tools[toolNumber] or hides every tool.
	/// </summary>
	bool toolEnabled=false;
	public GameController gameController;
	public GameObject[] menustickman,selectionStickman; 
	public GameObject empty;
	
	void Awake()
	{
		// On first run Level starts at 1.
		if (!PlayerPrefs.HasKey ("Level")) 
		{
			PlayerPrefs.SetInt("Level",1);
			PlayerPrefs.Save ();
		}
		
        // Shows the main menu before Start runs; clones still holds nulls at this point, which is
        // why EmptyCharacters and EnablePannel check for null.
        Home();
		
	}


	// Use this for initialization
	void Start () 
	{
        inAppScript=GameObject.Find("MyIAPManager").GetComponent<MyIAPManager>();
        clones[0]=empty;
        clones[1]=empty;
        Camera.main.aspect = 1.7777778f;

		// The first item of each category is marked owned on every start, so the default item
		// never shows a price.
		PlayerPrefs.SetInt("Shoes" + 0, 1);
		PlayerPrefs.SetInt("Hats" + 0, 1);
		PlayerPrefs.SetInt("Gloves" + 0, 1);
		// These must run after the ownership flags above are written, because they read those
		// flags.
		CheckGloves();
		CheckHats ();
		CheckShoes ();

		UpdateItemsText();
	}

	// Update is called once per frame
	void Update () 
	{
		// The label is refreshed every frame from PlayerPrefs, so any coin change shows up without
		// further calls.
		coinsText.text=""+GetCoins();
	}


	public static void UpdateCoins(int coins)
	{
		// GetInt returns 0 for a missing key, so the first award counts from 0; Save persists it
		// right away.
		PlayerPrefs.SetInt("Coins",(PlayerPrefs.GetInt("Coins")+coins));
		PlayerPrefs.Save();
	}

	public static void DeductCoins (int coins)
	{
		// There is no balance check here; the callers compare GetCoins with the price before
		// deducting.
		PlayerPrefs.SetInt("Coins",(PlayerPrefs.GetInt("Coins")-coins));
		PlayerPrefs.Save();
	}



	public static int GetCoins()
	{
		return (PlayerPrefs.GetInt("Coins"));
	}

	/// <summary>
	/// number picks the category (0 hats, 1 gloves, 2 shoes) and buys the browsed index. Example:
	/// with 300 coins and hatsPrices[2] = 250, 50 coins are left, Hats2 becomes 1, and CheckHats
	/// shows the select button because selectedHat is still different.
	/// </summary>
	public void Buy (int number)
	{
		if (number == 0) 
		{
			if (GetCoins() >= hatsPrices[selectedHatMove]) 
			{
				DeductCoins(hatsPrices[selectedHatMove]);
				PlayerPrefs.SetInt("Hats"+ selectedHatMove,1);
				PlayerPrefs.Save ();
				CheckHats();
			} 
			else
			{
				notEnoughCoins.SetActive(true);
			}
		} 
		else if (number == 1)
		{
			if (GetCoins() >= glovesPrices[selectedGlovesMove])
			{
				DeductCoins(glovesPrices[selectedGlovesMove]);
				PlayerPrefs.SetInt("Gloves"+ selectedGlovesMove,1);
				PlayerPrefs.Save ();
				CheckGloves();
			}
			else
			{
				notEnoughCoins.SetActive(true);
			}
		}
		else if (number == 2)
		{
			if (GetCoins () >= shoesPrices [selectedShoesMove]) {
				DeductCoins (shoesPrices [selectedShoesMove]);
				PlayerPrefs.SetInt ("Shoes" + selectedShoesMove, 1);
				PlayerPrefs.Save ();
				CheckShoes();
			} else 
			{
				notEnoughCoins.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Equips the browsed item and shows button 2 directly instead of going through the Check
	/// methods.
	/// </summary>
	public void Select (int number)
	{
		if (number == 0) {
			ArrayStatus(hatButtons,false);
			selectedHat=selectedHatMove;
			hatButtons[2].SetActive(true);
		} else if (number == 1) {
			ArrayStatus(glovesButtons,false);
			selectedGloves=selectedGlovesMove;
			glovesButtons [2].SetActive (true);
		} else if (number == 2) {
			ArrayStatus(shoesButtons,false);
			selectedShoes=selectedShoesMove;
			shoesButtons [2].SetActive (true);

		}
	}


	public void RateUs()
	{
		Application.OpenURL(AdsIds.reviewUrl);
	}
	public void MoreGames()
	{
		Application.OpenURL(AdsIds.moreGames);
	}
	public void Resume()
	{
		Time.timeScale=timeScale;
		Time.fixedDeltaTime=fixedDeltaTime;
		EnableGamePlay();
	}
 
	/// <summary>
	/// Destroys any spawned characters before returning to the main menu with its stickman figures
	/// visible.
	/// </summary>
	public void Home() {
		EmptyCharacters();
        EnablePannel(mainMenuPannel);
		ArrayStatus(menustickman,true);
	}
	
	public void Upgrades() {

		// Several handlers share this guard: the click is ignored while
		// GameController.stopTakingClick or Drag.allBonesBreaked is set.
		if (!GameController.stopTakingClick && !Drag.allBonesBreaked)
		{
		EnablePannel(upgradePannel);
		placedCharacter.SetActive(true);
		}
	}

	public void PlayOnItemScreen()
	{
		toolEnabled=false;
		EnableGamePlay();
	}
	 /// <summary>
	 /// Destroys only real instances and never the shared `empty` object, then resets both slots to
	 /// the marker.
	 /// </summary>
	 void  EmptyCharacters ()
	{
		if(clones[0]!=empty && clones[0]!=null)
		{
			Destroy(clones[0].gameObject);
		}
		if(clones[1]!=empty && clones[1]!=null)
		{
			Destroy(clones[1].gameObject);

		}
		clones[0]=empty;
		clones[1]=empty;

	}

	/// <summary>
	/// Respawns without charging: 0 spawns character 0 at the origin, 1 spawns character 1 at the
	/// origin, and 2 spawns both at x = -3 and x = 3.
	/// </summary>
	public void SpawnAgain(int number)
	{
		EmptyCharacters();
		if (number==0)
		{
			clones[0]=SpawnCharacter(characters[0], Vector3.zero);
		}
		else if(number==1)
		{
			clones[1]=SpawnCharacter(characters[1], Vector3.zero);
		}
		else  if(number==2)
		{
			clones[0]=SpawnCharacter(characters[0], new Vector3(-3,0,0));
			clones[1]=SpawnCharacter(characters[1], new Vector3(3,0,0));
		}
		EnableGamePlay();
		ArrayStatus(selectionStickman,false);
	}
	public static int characterNumber;
	/// <summary>
	/// Charges 0, 50 or 100 coins for choices 0, 1 and 2. The balance must be strictly greater than
	/// the price: 50 coins is not enough for choice 1, while 51 coins leaves 1. The slots are reset
	/// to `empty` without destroying the objects they held.
	/// </summary>
	public void CharacterNumber(int  number) {

		clones[0]=empty;
		clones[1]=empty;

		characterNumber = number;
		if (number == 0)
        {
            clones[0]=SpawnCharacter(characters[0], Vector3.zero);
			
			EnableGamePlay();
			ArrayStatus(selectionStickman,false);
			gameController.VoiceOver(1);
        }
        else if (number == 1) {
            if(GetCoins()>50)
            {
				clones[1]= SpawnCharacter(characters[1], Vector3.zero);
				DeductCoins(50);
				EnableGamePlay();
				ArrayStatus(selectionStickman,false);
            gameController.VoiceOver(1);
            }
            else{
				notEnoughCoins.SetActive(true);
            }

        }
        else if (number == 2) {
            if(GetCoins()>100)
            {
				clones[0]= SpawnCharacter(characters[0], new Vector3(-3,0,0));
				clones[1]= SpawnCharacter(characters[1], new Vector3(3,0,0));
				DeductCoins(100);
				EnableGamePlay();
				gameController.VoiceOver(1);
				ArrayStatus(selectionStickman,false);
            }
            else{
				notEnoughCoins.SetActive(true);
            }
        }

	
    }

	/// <summary>
	/// Instances take this controller's rotation.
	/// </summary>
	GameObject SpawnCharacter (GameObject character, Vector3 position) 
	{
		return Instantiate(character, position,transform.rotation);
		
	}

	public void Pause() {
		


		if (!GameController.stopTakingClick && !Drag.allBonesBreaked)
		{
			// Captured so that Resume can restore them after the pause panel closes.
			timeScale=Time.timeScale;
			fixedDeltaTime=Time.fixedDeltaTime;
		EnablePannel(pausePannel);
		}
	}

	public void Store() {
		if (!GameController.stopTakingClick && !Drag.allBonesBreaked)
		{
		EnablePannel(itemsPannel);
		}
	
	}

	public void WatchVideoCoins() {


		if (!GameController.stopTakingClick && !Drag.allBonesBreaked)
        {
			// Tries the providers in order and uses the first one that is ready.
			if(Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else if(AppLovin.IsIncentInterstitialReady())
        {
           AppLovin.ShowRewardedInterstitial();
        }
        else if(Vungle.isAdvertAvailable(VungleScript.vunglePlacementID))
        {
            Vungle.playAd(VungleScript.vunglePlacementID);
            // For this provider the reward flag, the ad-showing flag and the mute are set here and
            // not through a result callback.
            VungleScript.rewardedAd=true;
            AppController.adShowing=true;
            AudioListener.volume = 0;
        }
        }
	}

	/// <summary>
	/// Only a finished video grants the reward; skipped and failed results do nothing.
	/// </summary>
	private void HandleShowResult(ShowResult result) {
        switch (result)
        {
            
            case ShowResult.Finished:
                Data.RewardedAdWatched();
            break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;

        }
    }



	
	public void LeaderBoard() 
	{
		// The leaderboard is shown once authentication calls back, whatever the success value is.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				Social.ShowLeaderboardUI();
			});
		} else {
			Social.ShowLeaderboardUI();
		}
		
	}

	public void Coins() {
		
		if (!GameController.stopTakingClick && !Drag.allBonesBreaked)
		{
		EnablePannel(inAppPannel);
		}

    }

    public void Play() 
	{
		EnableGamePlay();
		// If no character has been spawned yet, the default character is spawned;
		// CharacterNumber(0) then runs EnableGamePlay a second time.
		if(clones[0]==empty && clones[1]==empty)
		{
			CharacterNumber(0);
		}
	}

	public void PlayMenu()
	{
		EnablePannel(characterSelectionPannel);
		gameController.VoiceOver(0);
		ArrayStatus (selectionStickman,true);
	}


	public void HatNext() 
	{

		// The browsed index wraps around: with 3 hats, Next goes from 2 to 0 and Back goes from 0
		// to 2.
		if (selectedHatMove < hats.Length - 1)
	    {
			selectedHatMove++;
		}
		else
		{
			selectedHatMove = 0;
		}
		CheckHats ();
		// The placed stickman is redressed after every move, so its look follows the browsed
		// index.
		placedStickman.DressUp();


	}

	public void HatBack()
	{


		if (selectedHatMove > 0) 
		{
			selectedHatMove--;
		}
		else
		{
			selectedHatMove = hats.Length - 1;
		}
		CheckHats();
		placedStickman.DressUp();


	}


	public void GloveBack()
	{


		if (selectedGlovesMove > 0) 
		{
			selectedGlovesMove--;
		} 
		else
		{
			selectedGlovesMove = gloves.Length - 1;
		}
		CheckGloves();
		placedStickman.DressUp();


	}



	public void GloveNext() 
	{

		if (selectedGlovesMove < gloves.Length - 1)
	    {
			selectedGlovesMove++;
		}
		else
		{
			selectedGlovesMove = 0;
		}
		CheckGloves ();
		placedStickman.DressUp();


	}

	public void ShoesNext() 
	{

		if (selectedShoesMove < shoes.Length - 1)
	    {
			selectedShoesMove++;
		}
		else
		{
			selectedShoesMove = 0;
		}
		CheckShoes ();
		placedStickman.DressUp();


	}
	public void ShoesBack() 
	{
		if (selectedShoesMove > 0)
	    {
			selectedShoesMove--;
		}
		else
		{
			selectedShoesMove = shoes.Length - 1;
		}
		CheckShoes ();
		placedStickman.DressUp();


	}

	/// <summary>
	/// number picks a product from MyIAPManager.purchaseIDController, and the second argument is
	/// passed as 0, 2000, 5000 or 10000. Products 0 and 4 pass 0, and product 4 also refreshes the
	/// item labels.
	/// </summary>
	public void InAppProduct(int number)
	{
		
		if (number == 0)
        {
            inAppScript.BuyProductID(MyIAPManager.purchaseIDController[number].purchaseID,0);

        }   
		else if (number == 1)
        {
            inAppScript.BuyProductID(MyIAPManager.purchaseIDController[number].purchaseID,2000);
        }   
		else if (number == 2)
        {
            inAppScript.BuyProductID(MyIAPManager.purchaseIDController[number].purchaseID,5000);
        }   
		else if (number == 3)
        {
            inAppScript.BuyProductID(MyIAPManager.purchaseIDController[number].purchaseID,10000);
        }   
		else if (number == 4)
        {
            inAppScript.BuyProductID(MyIAPManager.purchaseIDController[number].purchaseID,0);
			UpdateItemsText();
        }   
       

	}

	/// <summary>
	/// A locked item (flag 0) is bought on the first tap; only a later tap equips it as the tool
	/// and starts play.
	/// </summary>
	public void ItemUnlock(int number) 
	{
		if (PlayerPrefs.GetInt("Item" + number) == 0) 
		{
			UnlockItem(number);
		}
		else
        {
			toolNumber = number;
			toolEnabled=true;
			EnableGamePlay();
		}

		
	}

	/// <summary>
	/// EnablePannel hides the tools and clones first, and this method turns them back on. With an
	/// int range the voice line is 4 or 5, because the upper bound is exclusive.
	/// </summary>
	void EnableGamePlay()
	{
		EnablePannel(gamePlayPannel);
		if(toolEnabled==true)
		{
			ArrayStatus(tools,false);
			tools[toolNumber].SetActive(true);
			tools[toolNumber].transform.localPosition=new Vector3(3,0,0);
			 gameController.VoiceOver(Random.Range(4,6));
		}
		else
		{
			ArrayStatus(tools,false);
		}
		// Slots that hold `empty` also activate the `empty` object itself.
		ArrayStatus(clones,true);
	}

	/// <summary>
	/// The null checks matter because Home runs from Awake, before Start puts `empty` into the
	/// slots.
	/// </summary>
	void  EnablePannel(GameObject enableIt)
	{
		ArrayStatus(tools,false);
		if(clones[0]!=null)
		{
		clones[0].SetActive (false);

		}
		if(clones[1]!=null)
		{
		clones[1].SetActive (false);

		}
		ArrayStatus(menustickman,false);
			ArrayStatus(selectionStickman,false);

		gamePlayPannel.SetActive(false);
		pausePannel.SetActive(false);
		inAppPannel.SetActive(false);
		itemsPannel.SetActive(false);
		upgradePannel.SetActive(false);
		mainMenuPannel.SetActive(false);
		characterSelectionPannel.SetActive(false);
		placedCharacter.SetActive(false);
		gameController.StopVoice();

		enableIt.SetActive(true);
	}

	/// <summary>
	/// Sets the owned flag and deducts the price, persisting both, then relabels the bought item as
	/// playable.
	/// </summary>
	void UnlockItem(int number)
	{
		if (GetCoins() >= itemsPrices [number])
		{
			PlayerPrefs.SetInt("Item" + number,1);
			PlayerPrefs.Save();
			DeductCoins(itemsPrices[number]);
			UpdateItemsText();

		}
		else
		{
			notEnoughCoins.SetActive(true);
		}

	}

	/// <summary>
	/// Only owned items are relabelled "PLAY"; the labels of locked items are left unchanged.
	/// </summary>
	void UpdateItemsText()
	{
		for(int i=0;i<itemPrice.Length;i++)
        {
            if(PlayerPrefs.GetInt("Item"+i)!=0) 
            {
                itemPrice[i].text="PLAY";
            }
        }
	}

	/// <summary>
	/// Every element must be non-null, otherwise SetActive throws a NullReferenceException.
	/// </summary>
	public static void ArrayStatus(GameObject[] array, bool status) 
	{
		foreach (GameObject item in array) 
		{
			item.SetActive(status);
		}
	}
	/// <summary>
	/// Exactly one button of the three stays visible: buy with the price when the item is not
	/// owned, select when it is owned but not equipped, and selected when it is equipped.
	/// </summary>
	void CheckGloves() 
	{
		ArrayStatus(glovesButtons,false);
		if (PlayerPrefs.GetInt("Gloves" + selectedGlovesMove) == 0) 
		{
			glovesButtons [0].SetActive (true);
			glovesPriceText.gameObject.SetActive (true);
			glovesPriceText.text = "" + glovesPrices [selectedGlovesMove];
		}
		else if(selectedGlovesMove!=selectedGloves)
		{
			glovesButtons [1].SetActive (true);
			glovesPriceText.gameObject.SetActive (false);
		}
		else
		{
			glovesButtons [2].SetActive (true);
			glovesPriceText.gameObject.SetActive (false);

		}
	}

	void CheckHats() 
	{
		ArrayStatus(hatButtons,false);
		if (PlayerPrefs.GetInt("Hats" + selectedHatMove) == 0) 
		{
			hatButtons [0].SetActive (true);
			hatsPriceText.gameObject.SetActive (true);
			hatsPriceText.text = "" + hatsPrices [selectedHatMove];
		}
		else if(selectedHatMove!=selectedHat)
		{
			hatButtons [1].SetActive (true);
			hatsPriceText.gameObject.SetActive (false);
		}
		else
		{
			hatButtons [2].SetActive (true);
			hatsPriceText.gameObject.SetActive (false);

		}
	}

	void CheckShoes() 
	{
		ArrayStatus(shoesButtons,false);
		if (PlayerPrefs.GetInt("Shoes" + selectedShoesMove) == 0) 
		{
			shoesButtons [0].SetActive (true);
			shoesPriceText.gameObject.SetActive (true);
			shoesPriceText.text = "" + shoesPrices [selectedShoesMove];
		}
		else if(selectedShoesMove!=selectedShoes)
		{
			shoesButtons [1].SetActive (true);
			shoesPriceText.gameObject.SetActive (false);
		}
		else
		{
			shoesButtons [2].SetActive (true);
			shoesPriceText.gameObject.SetActive (false);

		}
	}
/// <summary>
/// Hides whatever object is passed in.
/// </summary>
public void OffParent(GameObject parent) 
{
	parent.SetActive(false);
}
}
