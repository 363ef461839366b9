using UnityEngine;

public class UITutorialScreen : MonoBehaviour
{
	public GameObject m_Tutorial;
	public Texture[] m_Tutorials;
	private int m_TutorialIndex;
	
	// Use this for initialization
	void Start()
	{
		if( m_Tutorial == null || m_Tutorials == null)
		{
			return;
		}
		
		// sharedMaterial changes the material used by every renderer that shares it, not just this
		// one.
		m_Tutorial.renderer.sharedMaterial.SetTexture("_MainTex", m_Tutorials[0]);
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void OkayButtonPressed()
	{
		if( m_Tutorial == null || m_Tutorials == null)
		{
			return;
		}
		// if there is another tutorial image, display it
		// otherwise, go to the game screen
		if( m_TutorialIndex+1 < m_Tutorials.Length)
		{
			m_TutorialIndex++;
			m_Tutorial.renderer.sharedMaterial.SetTexture("_MainTex", m_Tutorials[m_TutorialIndex]);
			print ("UITutorialScreen.OkayButtonPressed() Texture incremented");
		}
		else
		{
			UIHandler uiHandler = GameHelper.GetUIHandlerClass( );
			// Marks the tutorial as seen. ReplayButtonPressed skips the tutorial once this key
			// exists.
			PlayerPrefs.SetInt("Tutorial",1);
			if(uiHandler != null)
			{
				uiHandler.ShowGameScreen();
			}
		}
	}
}
