/*
 * Sends screen views and categorized custom events to the Analytics class. Each instance reports
 * its screenName on Start. Awake stores the latest instance in a static field so the static
 * helpers can prefix its screen name. Every helper passes a fixed category string to
 * SendCustomEvent, which joins an optional screen name, the action and an optional day suffix read
 * from PlayerPrefs.
 */
using UnityEngine;

public class AnaltyicsAutoTracker : MonoBehaviour {
	[SerializeField]
	string screenName;
	[SerializeField]
	bool sendOnStart = true;
	[SerializeField]
	bool appendDay_start = false;
	
	/// <summary>
	/// Holds the last awakened instance; the static helpers read its screenName and skip the prefix
	/// when it is null.
	/// </summary>
	static AnaltyicsAutoTracker instance;
	void Awake(){
		instance = this;
	}
	public void Start(){
		if (sendOnStart)	Send ();
	}
	
	/// <summary>
	/// Seeds the day key with 1 on first use; for example, a stored day of 3 yields "/dia-3".
	/// </summary>
	private static string AppendDay(){
		if(!PlayerPrefs.HasKey("day")){ PlayerPrefs.SetInt("day", 1);}
		return "/dia-"+PlayerPrefs.GetInt("day");
	}
	
	public void Send(){
		// An empty or null screenName sends nothing.
		if(!string.IsNullOrEmpty(screenName)){
			if(appendDay_start){
			Analytics.changeScreen(screenName+AppendDay());
			}else{
			Analytics.changeScreen(screenName);
				}
		}
	}

    /// <summary>
    /// The helpers below differ only in the category string they pass on.
    /// </summary>
    public static void ButtonEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("botoes", action, appendDay, prefixSceneName);
    }

    public static void SessionEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("sessoes", action, appendDay, prefixSceneName);
    }

    public static void PopupEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("popups", action, appendDay, prefixSceneName);
    }

    public static void HelpEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("ajuda", action, appendDay, prefixSceneName);
    }

    public static void TipEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("dicas", action, appendDay, prefixSceneName);
    }

    public static void ResultEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("resultado", action, appendDay, prefixSceneName);
    }

    public static void NavigationEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("navegacao", action, appendDay, prefixSceneName);
    }

    public static void ScenarioEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("cenario", action, appendDay, prefixSceneName);
    }

    public static void TakeItemEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("pegar-item", action, appendDay, prefixSceneName);
    }

    public static void UseItemEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("usar-item", action, appendDay, prefixSceneName);
    }

    public static void ScoreEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("pontuacao", action, appendDay, prefixSceneName);
    }

    public static void MinigamesEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("jogadas-minigames", action, appendDay, prefixSceneName);
    }

    public static void GameplayEvent(string action, bool appendDay = false, bool prefixSceneName = false)
    {
        SendCustomEvent("gameplay", action, appendDay, prefixSceneName);
    }

    private static void SendCustomEvent(string category, string action, bool apeendDay = false, bool prefixSceneName = false)
    {
        // Example: with screenName "/capa", action "/pausa", both flags set and day 2, the event
        // text becomes "/capa/pausa/dia-2".
        string act = string.Empty;
        if (prefixSceneName && instance != null)
            act += instance.screenName;

        act += action;
        if (apeendDay)
            act += AppendDay();

        Analytics.sendEvent(category, act);
    }
}
