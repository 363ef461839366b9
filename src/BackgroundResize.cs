using UnityEngine;

public class BackgroundResize : MonoBehaviour {
	
	public GameObject m_Background = null;
	
	/// <summary>
	/// Both start at 0, so the first Update always resizes.
	/// </summary>
	private float m_ScreenWidth;
	private float m_ScreenHeight;
	
	private Vector3 m_BackgroundScale = new Vector3();
	
	// known raw values
	private float BASE_WIDTH = 650f;
	/// <summary>
	/// Screen size at which the background needs no stretching.
	/// </summary>
	private float BASE_HEIGHT = 437f;
	
	// default background image size
	private float IMAGE_BASE_WIDTH = 1152f;
	private float IMAGE_BASE_HEIGHT = 768f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// change background size
		if (m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height)
		{
			ResizeScreen();
		}
	}
	
	void ResizeScreen()
	{
		m_ScreenWidth = Screen.width;
		m_ScreenHeight = Screen.height;
		
		if (m_Background != null)
		{
			float scaleX = m_ScreenWidth / BASE_WIDTH;
			float scaleY = m_ScreenHeight / BASE_HEIGHT;
		
			// Height stays fixed and width grows with the screen's aspect ratio relative to
			// 650:437. A 1300x437 screen gives 2 / 1 * 1152 = 2304 by 768.
			m_BackgroundScale.Set((scaleX / scaleY ) * IMAGE_BASE_WIDTH , IMAGE_BASE_HEIGHT, 1);
			m_Background.transform.localScale = m_BackgroundScale;
		}
	}
}
