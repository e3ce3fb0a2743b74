/*
 * Loads a scene through ScreenHistoryManager, optionally when the Button on the same object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObvadorLoadLevel : MonoBehaviour 
{
	[ScenePicker]
	public string LevelToLoad;
	
	public string LevelOverload;
	
	public bool AutoAttachToButtonClick = true;
	
	public void LoadSelectedLevel()
	{
		// A null or empty LevelOverload falls back to LevelToLoad.
		ScreenHistoryManager.LoadLevel( string.IsNullOrEmpty( LevelOverload ) ? LevelToLoad : LevelOverload, true, false );
	}
	
	protected void Start()
	{
		if( AutoAttachToButtonClick )
		{
			Button btn = GetComponent<Button>();
			if( btn )
			{
				btn.onClick.AddListener( LoadSelectedLevel );
			}
		}
	}
}
