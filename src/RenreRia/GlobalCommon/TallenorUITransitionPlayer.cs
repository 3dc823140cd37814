using System;
using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Brings a panel on and off the screen, by the scene's own coroutines when it gives them
	/// (each gets where the move starts, 0 to 1, and the call that ends it), else over a fixed
	/// time; listeners hear when it has appeared or disappeared.
	/// </summary>
	public class TallenorUITransitionPlayer : MonoBehaviour
	{
		public float transitionTime = 0.5f;
		public Action<TallenorUITransitionPlayer> onUIAppeared;
		public Action<TallenorUITransitionPlayer> onUIDisappeared;
		public Func<float, Action, IEnumerator> appearCoroutneFunc;
		public Func<float, Action, IEnumerator> disappearCoroutneFunc;

		private bool mIsHided = true;

		private bool mIsShowed;

		public bool IsHided
		{
			get { return mIsHided; }
		}

		/// <summary>
		/// Fully on the screen: it has appeared and is not moving away.
		/// </summary>
		public bool IsShowed
		{
			get { return mIsShowed; }
		}

		public void Appear()
		{
			gameObject.SetActive(true);
			StartCoroutine(Transition(appearCoroutneFunc, () => {
				mIsHided = false;
				mIsShowed = true;
				if(onUIAppeared != null) onUIAppeared(this);
			}));
		}

		public void Disappear()
		{
			mIsShowed = false;
			StartCoroutine(Transition(disappearCoroutneFunc, () => {
				mIsHided = true;
				if(onUIDisappeared != null) onUIDisappeared(this);
			}));
		}

		private IEnumerator Transition(Func<float, Action, IEnumerator> pCoroutine, Action pEndAction)
		{
			if(pCoroutine != null)
			{
				// The scene's coroutine calls the end action itself.
				yield return StartCoroutine(pCoroutine(0f, pEndAction));
			}
			else
			{
				yield return new WaitForSeconds(transitionTime);
				pEndAction();
			}
		}
	}
}
