using UnityEngine;

public enum GameTutorialType
{
	Tutorial_1,
	Tutorial_2,
}

/// <summary>
/// Which tutorial the PopupTutorial prefab is showing.
/// </summary>
public class GameUITutorialPopupData : MonoBehaviour
{
	public GameTutorialType TutorialType { get; set; }
}

/// <summary>
/// The rate-us popup ("common_retaus"): any of its buttons, or Back, closes it.
/// </summary>
public class GameRetaus : MonoBehaviour
{
	public delegate void OnRetausProcessFinished();
	public OnRetausProcessFinished onRetausProcessFinished;

	void Start()
	{
		foreach(UIWidget tButton in GetComponentsInChildren<UIWidget>())
		{
			if(tButton.GetComponent<BoxCollider>() != null) UIEventListener.Get(tButton.gameObject).onClick = (GameObject pButton) => ProcessBackEvent();
		}
	}

	public void ProcessBackEvent()
	{
		if(onRetausProcessFinished != null) onRetausProcessFinished();
		Destroy(gameObject);
	}
}
