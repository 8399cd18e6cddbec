using UnityEngine;


/// <summary>
/// Toggles the scene camera's "View" animation, playing forward on the first click and backward on
/// the next.
/// </summary>
public class UICameraSwitch : MonoBehaviour 
{
	Camera m_SceneCamera = null;
	bool m_isCameraChange = false;
	public Animation m_Animation  = null;

	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
		//”Scene Camera”가 없으면 찾는다
		if ( !m_SceneCamera ) 
		{ 
			// 씬에 있는 카메라 중에서 컨트롤하고자 하는 “Scene Camera”를 찾는다
			m_SceneCamera = (Camera)FindObjectOfType(typeof(Camera));
			// 만약에 “Scene Camera”가 있으면
			if ( m_SceneCamera )
			{
				// Animation을 얻어낸다 
				m_Animation = m_SceneCamera.GetComponent<Animation>();
				// m_Animation이 있으면
				if ( m_Animation ) 
				{
				}
			}
		}
	}
	
	/// <summary>
	/// Clicks are ignored while the animation is playing, so the toggle state and direction stay in
	/// step.
	/// </summary>
	public void OnClick()
	{
		// "Animation이 있고, m_Animation이 동작 중이 아니면
		if ( m_Animation && !m_Animation.isPlaying ) 
		{
			m_isCameraChange = !m_isCameraChange;
			
			// "true value" 값이면 "Animation"은 정방향 재생되고
			if ( m_isCameraChange ) 
			{
				m_Animation["View"].speed = 1.0f;
			}
			// "false value" 값이면 "Animation"은 역방향 재생된다
			else 
			{
				// Playing backward must start from the end of the clip, or it would end
				// immediately at time zero.
				m_Animation["View"].time = m_Animation.clip.length;
				m_Animation["View"].speed = -1.0f;
			}
			// Animation(“View”)를 재생시킨다
			m_Animation.Play("View");
		}
	}
}
