using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The full store: every product, and restore.
	/// </summary>
	public class GameNormalStoreManager : GameStoreManagerBase
	{
	}

	/// <summary>
	/// The mini store: the one product asked for, and a button into the full store.
	/// </summary>
	public class GameMiniStoreManager : GameStoreManagerBase
	{
		public GameStoreProductId SingleStoreProductId { get; set; }

		protected override void Start()
		{
			base.Start();
			foreach(GameStoreProductId tProductId in System.Enum.GetValues(typeof(GameStoreProductId)))
			{
				Transform tItem = transform.FindChild(tProductId.ToString());
				if(tItem != null) tItem.gameObject.SetActive(tProductId == SingleStoreProductId);
			}
			ListenButton("Button - EnterStore", OnEnterStoreClicked);
		}

		// The full store takes over; this one goes.
		private void OnEnterStoreClicked(GameObject pButton)
		{
			RaiseStoreEvent(GameStoreController.EventState.EnterStore);
			StartDisappear();
		}
	}
}
