/*
 * Shows the store panel and switches its widgets by store state. m_StoreState holds a StoreStates
 * value cast to int. UISwitch reads it to show the purchase buttons when READY, or to hide them
 * and show either the unavailable or the pending panel. Start and ShowStoreReady set READY, and
 * the purchase handlers redraw for the current state when a GameHandler was found.
 */
using UnityEngine;

public class UIStoreScreen : MonoBehaviour {

	private UIHandler m_UIHandler;
	private GameHandler m_GameHandler;
	
	public int 		m_Button1Waddles;
	public float	m_Button1WaddleCost;
	
	public int		m_Button2Waddles;
	public float	m_Button2WaddleCost;
	
	public int		m_Button3Waddles;
	public float	m_Button3WaddleCost;
	
	public GameObject[]	m_PurchaseButtons;
	
	public GameObject m_StoreUnavailable;
	public GameObject m_StorePurchasePending;
	
	private enum StoreStates
	{
		READY,
		UNAVAILABLE,
		PENDING
	}
	
	private int m_StoreState;
	
	// Use this for initialization
	void Start () {

		m_UIHandler = GameHelper.GetUIHandlerClass( );
		m_GameHandler = GameHelper.GetGameHandlerClass( );
		m_StoreState = (int)StoreStates.READY;
		UISwitch();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void UISwitch()
	{
		bool showUnavailable = false;
		bool showPending = false;
		
		
		// In READY both flags stay false, so both panels are hidden while the buttons show. An
		// unmatched value hides both panels and leaves the buttons unchanged.
		if(m_StoreState == (int)StoreStates.READY )
		{
			TurnOnButtons();
		}
		else if (m_StoreState == (int)StoreStates.UNAVAILABLE)
		{
						
			TurnOffButtons();
			showUnavailable = true;
			showPending = false;

		}
		else if (m_StoreState == (int)StoreStates.PENDING)
		{
			TurnOffButtons();
			showUnavailable = false;
			showPending = true;
		}
		NGUITools.SetActive(m_StoreUnavailable,showUnavailable);
		NGUITools.SetActive(m_StorePurchasePending,showPending);
	}
	
	void TurnOffButtons()
	{
		for(int i = 0; i < m_PurchaseButtons.Length; ++i)
		{
			NGUITools.SetActive(m_PurchaseButtons[i],false);
		}
	}
	
	void TurnOnButtons()
	{
		for(int i = 0; i < m_PurchaseButtons.Length; ++i)
		{
			NGUITools.SetActive(m_PurchaseButtons[i],true);	
		}
	}
	
	public void ShowStoreReady()
	{
		m_StoreState = (int)StoreStates.READY;
		UISwitch();	
	}
	
	public void WaddlesButton1Pressed()
	{
		if(m_GameHandler == null)
		{
			return;
		}
		UISwitch();				
	}
	
	public void WaddlesButton2Pressed()
	{
		if(m_GameHandler == null)
		{
			return;
		}
	
		UISwitch();
	}
	
	public void WaddlesButton3Pressed()
	{
		if(m_GameHandler == null)
		{
			return;
		}
		UISwitch();
	}
	
	public void OkayButtonPressed()
	{
		if(m_UIHandler == null)
		{
			return;
		}
		
		m_UIHandler.ShowStart( );
	}
}
