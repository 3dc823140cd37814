using UnityEngine;

/// <summary>
/// The dance's combo counter: its label shows the hits in a row; a miss hides it.
/// </summary>
public class GameUIScoreEffects : MonoBehaviour
{
	public UILabel comboLabel;

	private int mComboIndex = -1;

	/// <summary>
	/// pComboIndex counts from 0 for the first hit in a row.
	/// </summary>
	public void addScoreEffect(int pComboIndex)
	{
		mComboIndex = pComboIndex;
		comboLabel.text = (pComboIndex + 1).ToString();
	}

	public void hideEffect()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shown again (after show time) only while a combo of two or more runs.
	/// </summary>
	public void showEffect()
	{
		gameObject.SetActive(mComboIndex > 0);
	}
}
