/*
 * Loads a scene one frame after Awake when AutoLoadLevel is set, or when a Button on the same
 * object is clicked; IsAsync chooses asynchronous or blocking loading.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

using ValdaRix.Extensions;

public class LoadLevel : MonoBehaviour {
	[ScenePickerAttribute]
	public string LevelToLoad;
	public string LevelOverload;

	public bool AutoLoadLevel;
	public bool AutoAttachToButtonClick = true;

	public bool IsAsync = true;

	protected void Awake()
	{
		if (this.AutoLoadLevel)
		{
			this.WaitFrameAndDo(LoadSelectedLevel);
		}		
	}

	protected void Start()
	{
		if(AutoAttachToButtonClick)
		{
			Button b = GetComponent<Button>();
			if(b)
			{
				b.onClick.AddListener(LoadSelectedLevel);
			}
		}
	}

	public void LoadSelectedLevel()
	{
		// A null or empty LevelOverload falls back to LevelToLoad.
		string level = string.IsNullOrEmpty(LevelOverload) ? LevelToLoad : LevelOverload;
		if(IsAsync)
		{
			Application.LoadLevelAsync(level);			
		}
		else
		{
			Application.LoadLevel(level);		
		}		
	}
}
