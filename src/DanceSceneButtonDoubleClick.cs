using UnityEngine;
using RenreRia.EmbeddedAdvertising;

/// <summary>
/// A beat of two buttons shown together: each child button scores and goes on its own, and
/// this object goes once both have.
/// </summary>
public class DanceSceneButtonDoubleClick : MonoBehaviour
{
	public DanceSceneButtonClick mFirstButton;
	public DanceSceneButtonClick mSecondButton;

	public void init()
	{
		mFirstButton.init();
		mSecondButton.init();
	}

	public void setButtonPosition(TallenorDanceTwoButtonClickData pButtonData, bool canClick)
	{
		mFirstButton.setButtonPosition(pButtonData.FirstButton, canClick);
		mSecondButton.setButtonPosition(pButtonData.SecondButton, canClick);
	}

	void Update()
	{
		if(mFirstButton == null && mSecondButton == null)
		{
			Destroy(gameObject);
		}
	}
}
