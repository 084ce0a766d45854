/*
 * Central game object behaviour, found by the name "Logic" and kept across scene loads. Awake
 * loads preferences, gifts and the language and hides transitions, the win screen, UI menus and
 * levels. Start hooks store events, starts the store, analytics and ads, applies the debug flags
 * and enters LogoState. States are components on this same object: setState replaces the current
 * state and clears the stack, optionally through a timed transition, while pushState and popState
 * keep earlier states on stateStack. Each frame the current state gets an update call and, on
 * Escape, a back-key call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine.Analytics;

public class Game : MonoBehaviour
{
	public GoogleAnalyticsV3 googleAnalytics;
	public bool				debugSkipPuzzle = false;
	public bool				debugUnlockLevels = false;
	public bool				debugResetPurchases = false;
	public bool				debugResetGifts = false;
	public bool				debugConsole = false;
	public bool				debugAlwaysShowAds = false;
	public bool				debugFastGame = false;
	[HideInInspector]
	public List<BaseState> stateStack;
	[HideInInspector]
	public BaseState curState;

	private static Game instance;
	private GameObject transitionObject;

	public static Game Instance
	{ 
		get
		{
			// Looked up lazily by object name on first use; OnApplicationQuit clears it so a later
			// access looks it up again.
			if( instance == null )
			{
				GameObject obj = GameObject.Find("Logic");
				DontDestroyOnLoad( obj );
				instance = obj.GetComponent<Game>();
			}
			return instance;
		}
	}

	public bool IsUnlocked()
	{
		int balance = 0;
		try 
		{
			balance = StoreInventory.GetItemBalance(StoreAssets.PRODUCT_ID);
			Debug.Log("Soomla IsUnlocked. balance = " + balance);
		} 
		catch (System.Exception e) 
		{
			DebugConsole.Log( "SOOMLA IsUnlocked: " + e.Message, "error" );
		}
		Debug.Log("Soomla IsUnlocked. unlocked = " + (balance > 0 || debugUnlockLevels));
		// If the store call throws, balance stays 0, so only debugUnlockLevels can unlock.
		return balance > 0 || debugUnlockLevels;
	}

	public void OnApplicationQuit()
	{
		instance = null;
	}

	public void Awake()
	{
		print("Start game");
		Singleton<UserPref>.Instance.Load();
		Singleton<GiftManager>.Instance.Init();
		InitLocalization();
		transitionObject = Game.getChildGameObject(gameObject, "Transition", true);
		if( transitionObject )
		{
			Transition[] transitions = transitionObject.transform.GetComponentsInChildren<Transition>(true);
			foreach( Transition trans in transitions )
			{
				trans.gameObject.SetActive(false);
			}
		}

		GameObject winscreen = Game.getChildGameObject(gameObject, "Winscreen", true);
		if( winscreen )
			{
				winscreen.SetActive(false);
			}


		HideMenus();
		HideLevels();

		Application.targetFrameRate = 30;
		if( debugFastGame == true )
		{
			Time.timeScale = 3.0f;
		}
	}

	private void OnSoomlaStoreInitialized() { DebugConsole.Log("OnSoomlaStoreInitialized"); }
	public void OnItemPurchased(PurchasableVirtualItem pvi, string payload) 
	{
		LogEvent("InApp", "Unlocked");
		DebugConsole.Log("onItemPurchased - " + pvi.ItemId + ", curState - " + curState.name);
		// The component is fetched by type name and refreshed only when it is the state now
		// showing.
		ChooseLevelState chooseCtrl = this.GetComponent("ChooseLevelState") as ChooseLevelState;
		if( chooseCtrl == curState )
		{
			chooseCtrl.UpdateButtons();
			DebugConsole.Log("curState1 - " + curState.name);
		}

		ParentsState parentsCtrl = this.GetComponent("ParentsState") as ParentsState;
		if( parentsCtrl == curState )
		{
			parentsCtrl.UpdateButtons();
			DebugConsole.Log("curState2 - " + curState.name);
		}
	}
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		LogEvent("InApp", "Purchased");
		DebugConsole.Log(string.Format("onMarketPurchase  item - '{0}', payload - '{1}'", pvi.ItemId, payload));
	}
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
	{
		LogEvent("InApp", "Cancelled");
		DebugConsole.Log(string.Format("onMarketPurchaseCancelled  item - '{0}', ", pvi.ItemId));
	}
	public void OnMarketRefund(PurchasableVirtualItem pvi)
	{
		LogEvent("InApp", "Refund");
		DebugConsole.Log(string.Format("onMarketRefund  item - '{0}', ", pvi.ItemId));
	}

	public void buyGood(string purchase_good)
	{
		DebugConsole.Log("SOOMLA: Try to buy good " + purchase_good);
		LogEvent("InApp", "Try to buy");
		try
		{
			int balance = StoreInventory.GetItemBalance(purchase_good);
			DebugConsole.Log("SOOMLA: balance before purchase - " + balance.ToString());
			// A balance of one or more counts as owned, so BuyItem runs only when none is held.
			if ( StoreInventory.GetItemBalance(purchase_good) >= 1)
			{
				DebugConsole.Log("SOOMLA: Item already purchased", "warning");
			}
			else
			{
				StoreInventory.BuyItem(purchase_good); 
			}
		}
		catch (System.Exception e)
		{
			DebugConsole.Log( "SOOMLA: " + e.Message, "error" );
		}
	}

	void Start()
	{
		DebugConsole.Log( "Initialize store" );
		try 
		{
			// Handlers are attached before the store is initialized, so events raised during
			// initialization reach them.
			StoreEvents.OnSoomlaStoreInitialized		+= OnSoomlaStoreInitialized;
			StoreEvents.OnItemPurchased					+= OnItemPurchased;
			StoreEvents.OnMarketPurchase				+= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled		+= OnMarketPurchaseCancelled;
			StoreEvents.OnMarketRefund					+= OnMarketRefund;

			SoomlaStore.Initialize(new StoreAssets());
			
			DebugConsole.Log( "SOOMLA: balance = " + StoreInventory.GetItemBalance(StoreAssets.PRODUCT_ID).ToString(), "error" );
		} 
		catch (System.Exception e) 
		{
			DebugConsole.Log( "SOOMLA initialize: " + e.Message, "error" );
		}
		if( debugResetPurchases == true )
		{
			int balance = StoreInventory.GetItemBalance(StoreAssets.PRODUCT_ID);
			if( balance > 0 )
			{
				// Takes the whole balance, so IsUnlocked then reports locked unless
				// debugUnlockLevels is set.
				StoreInventory.TakeItem(StoreAssets.PRODUCT_ID, balance);
			}
		}
		
		if( debugResetGifts == true )
		{
			// -1 is written and saved at once, before any other code in this method reads the gift
			// progress.
			Singleton<UserPref>.Instance.giftProgress = -1;
			Singleton<UserPref>.Instance.Save();
		}

		if( debugConsole == false )
		{
			DebugConsole.Clear();
			DebugConsole.isVisible = false;
		}

		try 
		{
			DebugConsole.Log("ANALYTICS StartSession", "error");
			googleAnalytics.StartSession();
		}
		catch (System.Exception e)		{	DebugConsole.Log( "ANALYTICS StartSession: " + e.Message, "error" );	}

		Singleton<Advertising>.Instance.InitAds();
		// No state is current yet, so this switches at once, without a transition.
		setState(this.GetComponent<LogoState>());
	}
	
	public void setState(string type)
	{
		setState(type, string.Empty);
	}

	public void setState(string type, string transitionName)
	{
		// The name is resolved to a component on this object; a name with no matching component
		// gives null.
		setState(this.GetComponent(type) as BaseState, transitionName);
	}

	public void setState(BaseState state)
	{
		setState (state, string.Empty);
	}

	public void setState(BaseState state, string transitionName)
	{
		// Cancels a transition still running, so its delayed changeState cannot fire after this
		// new request.
		StopAllCoroutines();
		Transition transition = null;
		if( transitionObject && transitionName != string.Empty )
		{	
			// Transitions are matched by object name, inactive ones included; the first match
			// wins.
			Transition[] transitions = transitionObject.transform.GetComponentsInChildren<Transition>(true);
			foreach( Transition trans in transitions )
			{
				if( trans.gameObject.name == transitionName)
				{
					transition = trans;
					break;
				}
			}
		}
		// A transition plays only if one was found and a state is already current; otherwise the
		// change is immediate.
		if( transition && curState )
		{
			StartCoroutine (StartTransition(state, transition));
		}
		else
		{
			changeState (state);
		}
	}

	IEnumerator StartTransition(BaseState state, Transition transition)
	{
		// The old state's UI is turned off first, the transition template is cloned beside itself
		// and shown, and the state swap happens halfway: with transitionTime 2, the swap is at 1 s
		// and the coroutine ends at 2 s.
		curState.ActivateUI(false);
		float transitionTime = transition.transitionTime;
		GameObject stateTransition = GameObject.Instantiate( transition.gameObject );
		stateTransition.transform.parent = transition.transform.parent;
		stateTransition.transform.position = transition.transform.position;
		stateTransition.SetActive(true);
		yield return new WaitForSeconds(transitionTime/2);
		changeState(state);
		yield return new WaitForSeconds(transitionTime/2);
	}

	private void changeState(BaseState state)
	{
		// Every stacked state is ended as well as the current one, so after the change the stack
		// is empty.
		foreach(BaseState oldstate in stateStack)
		{
			oldstate.EndState();
		}
		stateStack.Clear();

		if(curState)
		{
			curState.EndState();
		}
		
		curState = state;
		curState.BeginState();
		// Runs after each full state change, when the ended states may have released assets.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

	}

	public void pushState(string type)
	{
		pushState(this.GetComponent(type) as BaseState);
	}

	public void pushState(BaseState state)
	{
		if(curState)
		{
			// The current state is told it was covered but is not ended; it goes on the stack to
			// be resumed.
			curState.PoppedState();
			stateStack.Add(curState);
		}
		
		curState = state;
		curState.BeginState();
	}

	public void popState()
	{
		// Needs at least one pushed state: the top of the stack becomes current again and is then
		// removed.
		curState.EndState();
		
		curState = stateStack[stateStack.Count-1];
		curState.ContinuedState();
		stateStack.RemoveAt(stateStack.Count-1);
	}

	public BaseState GetState()
	{
		return curState;
	}

	public BaseState GetState(string stateName) {
		return this.GetComponent(stateName) as BaseState;
	}

	void Update()
	{
		if( curState != null )
		{
			curState.onUpdate();
		}
		UpdateInputs();
	}

	private void UpdateInputs()
	{
		if( curState != null )
		{
			// Escape is also how Unity reports the Android back button.
			if( Input.GetKeyDown(KeyCode.Escape) )
			{	curState.onKeyBack();	}
		}
	}

	public static GameObject getChildGameObject(GameObject fromGameObject, string withName) 
	{
		return getChildGameObject(fromGameObject, withName, false);
	}

	public static GameObject getChildGameObject(GameObject fromGameObject, string withName, bool includeInactive) {
		// The search includes the object itself and inactive objects when asked; the first name
		// match is returned, or null if none.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(includeInactive);
		foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
		return null;
	}

	public static List<Transform> getChildrenInObject(GameObject fromGameObject, bool includeInactive)
	{
		List<Transform> list = new List<Transform>();
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(includeInactive);
		// Only direct children are kept, since deeper descendants have another parent.
		foreach (Transform t in ts) if (t.parent == fromGameObject.transform) list.Add(t);
		return list;
	}
	
	public static void setActiveRecursively(GameObject fromGameObject, bool active, bool includeSelf) {
		if (fromGameObject == null) return;
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
		// The root is switched only when includeSelf is set; every descendant is switched either
		// way.
		foreach (Transform t in ts) if (t.gameObject != fromGameObject || includeSelf) t.gameObject.SetActive(active);
	}
	
	private void HideMenus() {
		// Hidding menus...
		GameObject ui = GameObject.Find("UI");
		foreach(Transform tr in ui.transform) {
			// Every top-level UI child except the EventSystem is hidden, so input handling stays
			// active.
			if(tr.transform.parent.gameObject == ui && tr.name != "EventSystem") {
				tr.gameObject.SetActive(false);
			}
		}
	}

	private void HideLevels() {
		// Hide levels for optimisation...
		GameObject wrap = GameObject.Find("GameWorld");
		GameObject go = Game.getChildGameObject(wrap, "Levels", true);
		List<Transform> levels = Game.getChildrenInObject(go, true);
		// Every direct child of Levels under GameWorld is switched off, inactive ones included.
		for(int i=0; i<levels.Count; i++) levels[i].gameObject.SetActive(false);
		
	}
	
	void OnDisable()
	{
	}
	
	public bool IsDevelopBuild()
	{
		return	false;
	}

	public GameObject Play2dSound(AudioClip clip, float volume=1)
	{
		// Returns null for a missing clip; otherwise the new object removes itself after the
		// clip's length, and the caller may reparent it.
		if( !clip )	return null;
		GameObject soundObject = new GameObject("Sound");
		AudioSource source = soundObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		SelfDestroy sd = soundObject.AddComponent<SelfDestroy>();
		sd.timeToDestroy = clip.length;
		return soundObject;
	}

	/// <summary>
	/// Languages.None means no language has been chosen yet. The system language is matched by enum
	/// name against the Localization languages before None.
	/// </summary>
	void InitLocalization()
	{
		DebugConsole.Log( "Application.systemLanguage - " + Application.systemLanguage.ToString() );
		if( Singleton<UserPref>.Instance.curLang == (int)Localization.Languages.None )
		{
			string strSystemLang = Application.systemLanguage.ToString();
			// Every index below None is tried; on a name match with the system language,
			// ChangeLanguage applies and saves it.
			for( int i = 0; i < (int)Localization.Languages.None; i++ )
			{
				Localization.Languages language = (Localization.Languages)i;
				if ( strSystemLang == language.ToString() )
				{
					ChangeLanguage(i);
				}
			}
		}
		// Setup runs with the stored language even when no match was found above.
		Localization.Languages curLanguage = (Localization.Languages)Singleton<UserPref>.Instance.curLang;
		Localization.Setup ( curLanguage.ToString());
	}

	public void ChangeLanguage( int value )
	{
		// Choosing the language already stored does nothing, not even a text refresh.
		if( Singleton<UserPref>.Instance.curLang == value )
		{
			return;
		}
		Localization.Languages language = (Localization.Languages)value;
		Localization.Setup ( language.ToString());
		Singleton<UserPref>.Instance.curLang = value;
		Singleton<UserPref>.Instance.Save();

		GameObject uiObj = GameObject.Find("UI");
		// Every LocalizedText under UI, inactive ones included, is refreshed so hidden screens
		// also show the new language.
		LocalizedText[] texts = uiObj.GetComponentsInChildren<LocalizedText>(true);
		foreach( LocalizedText ltext in texts )
		{
			ltext.UpdateText();
		}
	}

	public void LogEvent( string eventCategory, string eventAction, string eventLabel = "", long value = 0 )
	{
		try 
		{
			googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
		}
		catch (System.Exception e)		{	DebugConsole.Log( "ANALYTICS LogEvent: " + e.Message, "error" );	}

		// The event goes to Unity Analytics even if the Google Analytics call threw;
		// LogEvent("InApp", "Refund") gives "InApp Refund" with label "" and value 0.
		string eventName = string.Format ("{0} {1}", eventCategory, eventAction);
		Dictionary<string, object> details = new Dictionary<string, object> ();
		details.Add("eventLabel", eventLabel);
		details.Add("value", value);
		Analytics.CustomEvent (eventName, details);
	}
}
