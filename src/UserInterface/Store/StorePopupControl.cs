/*
 * Builds the store popup. Init applies daily discounts and wraps each product with the store's
 * currency and type. It then sets the header for the store type, spawns one slide per product and,
 * when the data asks for it, shows up to two adventure deals. Slides go into a scrolling container
 * when their count exceeds _showScrollWhenAbove, and into a plain container otherwise. Showing or
 * hiding deals swaps the scroll element's preferred height. Each spawned deal receives SetUpDeals
 * as its callback, so it can rebuild the whole deal row.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.ProductSlide;
using UserInterface.System;
using Purchasing;

namespace UserInterface.Store
{
	public class StorePopupControl : AnimatedPopupControl
	{
		private const string _SLIDE_RESOURCE = "StoreSlide";

		[SerializeField] [Header("Spawn Container")]
		private RectTransform _container;

		[SerializeField] [Header("Updateable Text")]
		private Text _titleText;

		[SerializeField] [Header("Gold Display")]
		private GameObject _goldDisplay;

		[SerializeField] [Header("Scroll")]
		private GameObject _scrollMain;

		[SerializeField]
		private RectTransform _scrollContainer;

		[SerializeField]
		private LayoutElement _scrollElement;

		[SerializeField]
		private float _scrollElementDefaultHeight;

		[SerializeField] [Header("Deal Handling")]
		private float _scrollElementDealHeight;

		[SerializeField]
		private GameObject _dealContainer;

		[SerializeField]
		private RectTransform _dealParent;

		/// <summary>
		/// With the default of 7, eight or more products use the scroll view, and seven or fewer
		/// use the plain container.
		/// </summary>
		[SerializeField]
		private int _showScrollWhenAbove = 7;

		private float _originalScrollHeight;
		private bool _showDeals;

		public void Init(StoreData data)
		{
			DailyDeals.ApplyDailyDiscounts();

			// Generate product list.
			List<ProductSlideData> products = new List<ProductSlideData>();

			for (int i = 0; i < data.products.Count; ++i)
			{
				products.Add(new ProductSlideData
				{
					product = data.products[i],
					currency = data.currency,
					type = data.type
				});
			}

			// Set header.
			SetHeader(data.type);

			// Spawn items.
			Spawn(products);

			_showDeals = data.showDeals;

			// Deals are spawned only when the store data asks for them. Otherwise the deal
			// container keeps whatever state it already had.
			if (_showDeals)
			{
				SetUpDeals();
			}
		}

		private void SetUpDeals()
		{
			// Clean up.
			if (_dealParent.childCount > 0)
			{
				ClearDeals();
			}

			// Asks for two deals, and the loop below also stops at two if more come back. An empty
			// or null result hides the deal area.
			List<GroupedProduct> deals = ProductList.GetAdventureDeals(2);

			if (deals != null && deals.Count > 0)
			{
				ShowDeals(true);

				for (int i = 0; i < Mathf.Min(deals.Count, 2); ++i)
				{
					SpawnDeal(deals[i]);
				}
			}
			else
			{
				ShowDeals(false);
			}
		}

		private void ClearDeals()
		{
			for (int i = _dealParent.childCount - 1; i >= 0; --i)
			{
				Destroy(_dealParent.GetChild(i).gameObject);
			}
		}

		private void SetHeader(StoreType type)
		{
			if (_titleText == null)
			{
				return;
			}

			// Turned back on for every call, so only the gold store hides the gold display.
			_goldDisplay.SetActive(true);

			string title;

			switch (type)
			{
			case StoreType.Gold:
				title = "GSTORE_Title";

				_goldDisplay.SetActive(false);

				break;

			case StoreType.Booster:
				title = "BSTORE_Title";

				break;

			default:
				title = "STORE_Store";

				break;
			}

			_titleText.text = ScriptLocalization.Get(title);
		}

		private void Spawn(List<ProductSlideData> products)
		{
			bool useScroll;

			if (products.Count > _showScrollWhenAbove)
			{
				_scrollMain.SetActive(true);

				useScroll = true;
			}
			else
			{
				_scrollMain.SetActive(false);

				useScroll = false;
			}

			ProductSlideControl prefab;

			// Prefers the slide prefab cached by the current UiState. It falls back to
			// Resources.Load when the state is not a UiState or the cached object is not a
			// ProductSlideControl.
			if (StateMachine.State is UiState)
			{
				UiState state = StateMachine.State as UiState;

				Object resource = state.GetResource(_SLIDE_RESOURCE);

				if (resource is ProductSlideControl)
				{
					prefab = resource as ProductSlideControl;
				}
				else
				{
					prefab = Resources.Load<ProductSlideControl>(_SLIDE_RESOURCE);
				}
			}
			else
			{
				prefab = Resources.Load<ProductSlideControl>(_SLIDE_RESOURCE);
			}

			for (int i = 0; i < products.Count; ++i)
			{
				SpawnProduct(products[i], prefab, useScroll);
			}
		}

		private void SpawnProduct(ProductSlideData data, ProductSlideControl prefab, bool useScroll)
		{
			ProductSlideControl slide = Instantiate(prefab);

			if (slide == null)
			{
				Debug.LogError("Could not create slide prefab", this);
				return;
			}

			// Passing false keeps the slide's local layout values inside the chosen container.
			slide.transform.SetParent(useScroll ? _scrollContainer : _container, false);

			slide.SetData(data);
		}

		public void OpenGoldStore()
		{
			StorePopup.SpawnGoldStore(true);
		}

		public void ShowDeals(bool show)
		{
			// The deal height leaves room for the deal row, and the default height is used without
			// it.
			_scrollElement.preferredHeight = show ? _scrollElementDealHeight : _scrollElementDefaultHeight;
			_dealContainer.SetActive(show);
		}

		public QuickplayDeal SpawnDeal(GroupedProduct product)
		{
			// Returns null at the first step that fails: no icon prefab, no QuickplayDeal on it,
			// or no instance created.
			GameObject dealPrefab = product.GetStoreIcon();

			if (dealPrefab == null)
			{
				return null;
			}

			QuickplayDeal prefabDeal = dealPrefab.GetComponent<QuickplayDeal>();

			if (prefabDeal == null)
			{
				return null;
			}

			QuickplayDeal deal = MainCanvas.Add<QuickplayDeal>(prefabDeal, _dealParent, product.GetDisplayName(), false);

			if (deal == null)
			{
				return null;
			}

			// Passing SetUpDeals lets the deal re-clear and re-spawn the whole deal row when it
			// invokes the callback.
			deal.SetUp(product, SetUpDeals);

			deal.transform.SetAsLastSibling();

			return deal;
		}

		[ContextMenu("Show Deal UI")]
		private void ShowDealsInspector()
		{
			ShowDeals(true);
		}

		[ContextMenu("Hide Deal UI")]
		private void HideDealsInspector()
		{
			ShowDeals(false);
		}

		[ContextMenu("Spawn Test Deals")]
		private void SpawnTestDeals()
		{
			// Play mode only. It also needs GetDeals to return at least two entries, since it
			// indexes 0 and 1.
			if (!Application.isPlaying)
			{
				return;
			}

			QuickplayMediator.GetLatestDeals();

			SpawnDeal(QuickplayMediator.GetDeals()[0]);
			SpawnDeal(QuickplayMediator.GetDeals()[1]);
		}
	}
}
