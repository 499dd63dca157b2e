/*
 * Store popup that lists billing products as shop cells and keeps their layout and prices up to
 * date. PreInit looks up product ids by keyword. It creates a remove-ad cell when ads are not yet
 * removed and one cell per coin product, and it subscribes to purchase and reward-availability
 * events. Init reloads prices until all of them have been read once. UpdateProducts re-stacks the
 * cells from the top and drops the remove-ad cell once it is bought.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using RenneVio.Sdb;
using RenneVio.Patterns;

public class StorePopup : PopupBase
{
	[SerializeField]
    private ShopCell _shopCellPrefab;
    [SerializeField]
    private float _eachSizeY;
    [SerializeField]
    private float _spawnStartY;
	[SerializeField]
	private RectTransform _iosRestoreButton;

	[SerializeField]
	private RectTransform _rectTrs;
	[SerializeField]
	private Sprite _removeAdSprite;
	[SerializeField]
	private Sprite[] _coinSprites;

	[SerializeField]
	private GameObject[] adsBtns;
	[SerializeField]
	private Animator adsBtnAnim;
	

	private bool _isRestoreButtonVisible;
	/// <summary>
	/// Set once every price has loaded. While it is false, each Init asks the billing manager
	/// again.
	/// </summary>
	private bool _isLoadAllProduct;
	private bool _isPreInitDone;

	private string[] _coinProducts;
	private string[] _removeAdProduct;
	
	private ShopCell _removeAdCell;
    private ShopCell[] _coinCells;

    /// <summary>
    /// The next cell's Y position and the running content height. Each placed cell moves the first
    /// down by _eachSizeY and adds _eachSizeY to the second.
    /// </summary>
    private float _spawnPosY;
	private float _totalSize;
	
	bool isEnough;

	public Transform coinEffectPos;


	public static StorePopup Instance;
	public override void PreInit()
	{
		base.PreInit();

		// The restore button is shown only on iPhone. On other platforms half a row is trimmed
		// from the height.
		_isRestoreButtonVisible = Application.platform == RuntimePlatform.IPhonePlayer;


		_coinProducts = Singleton<BillingManager2>.Instance.GetProductIdsByKeywords
		(
			ProductType.Consumable
			, "coin"
		);


		_removeAdProduct = Singleton<BillingManager2>.Instance.GetProductIdsByKeywords
		(
			  ProductType.NonConsumable
			, "remove"
		);


		_isLoadAllProduct = false;
		_spawnPosY = _spawnStartY;

		_totalSize = 520f;
		_isPreInitDone = true;

		Instance = this;

		// Starts with the ad button off. It turns on when reward availability changes, or at once
		// in the test build.
		ChangeBtn(false);

		if (Singleton<Main>.Instance.commonSetting.isForTestFlight)
		{
			ChangeBtn(true);
		}

		// The handler is subscribed only when the availability table exists.
		if (Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity != null)
			Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity[RewardPlacement.GetCoin] += ChangeBtn;


		// When ads are already removed, no remove-ad cell is made, so _removeAdCell stays null and
		// later code checks for that.
		if (!Singleton<Main>.Instance.RemoveAd)
		{
			_removeAdCell = CreateShopCell(new ShopCellInfo
			{
				cellType = ShopCellType.AdRemove,

				iconSprite = _removeAdSprite,

				productName = I2.Loc.ScriptLocalization.removeAd,

				buttonText = string.Empty,

				productId = _removeAdProduct[0]
			}
			);
		}

		// Cost value i gives the coin count for coin product i, which also uses coin sprite i, so
		// these lists must line up.
		List<int> priceList = SdbManager.GetSdbOrNull<CommonSetting>().costValues;


		_coinCells = new ShopCell[_coinProducts.Length];
		for (int i = 0; i < _coinProducts.Length; i++)
		{
			_coinCells[i] = CreateShopCell(new ShopCellInfo
			{
				cellType = ShopCellType.Coin,
				iconSprite = _coinSprites[i],
				productName = GameUtil.ReplaceXX(I2.Loc.ScriptLocalization.coin, priceList[i] ),
				buttonText = string.Empty,
				productId = _coinProducts[i]
				}
			);
		}
		// Hides the fifth coin cell's image, which needs at least five coin products.
		_coinCells[4].image.gameObject.SetActive(false);
		_iosRestoreButton.gameObject.SetActive(_isRestoreButtonVisible);

		if (!_isRestoreButtonVisible)
		{
			_totalSize -= _eachSizeY * 0.5f;
		}

		InitProducts();
		Singleton<BillingManager2>.Instance.billingListener.OnBuyedCoin += OnBuyedCoin;
		
		Singleton<BillingManager2>.Instance.billingListener.OnBuyedRemoveAd += OnBuyedRemoveAd;
	}

	public override void Init()
	{
		base.Init();

		InitProducts();

		UpdateProducts();
	}

	public override void Release()
	{
		base.Release();
	}

	private ShopCell CreateShopCell(ShopCellInfo shopCellInfo)
    {
        // Cells stack downward from _spawnPosY. With a start of 0 and a row size of 100, they land
        // at 0, -100 and -200.
        var cell = Instantiate(_shopCellPrefab, _rectTrs, false);

        cell.PreInit(shopCellInfo);

        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _spawnPosY);

        _spawnPosY -= _eachSizeY;

		_totalSize += _eachSizeY;

		return cell;
    }

	private void OnBuyedCoin(int idx)
	{
		// idx picks the coin amount, so index 2 grants costValues[2] coins, passed to the coin UI
		// with the popup's position.
		var priceList = SdbManager.GetSdbOrNull<CommonSetting>().costValues;

		int getCoin = priceList[idx];

		CoinManager.Instance.UpdateCoinUI(getCoin,transform.position, 0.5f);
		
	}

	public void OnBuyedRemoveAd()
	{
		UpdateProducts();

		if (Singleton<Main>.Instance.RemoveAd)
			return;

		Singleton<BillingManager2>.Instance.BuyItem
		(
			_removeAdProduct[0]
			, ProductType.NonConsumable
		);

		

	}

	private void UpdateProducts()
	{
		if (!_isPreInitDone)
			return;


		var isRemoveAdPurchased = Singleton<Main>.Instance.RemoveAd;

		
		
		

		// Resets the height and the position before re-stacking, so repeated calls do not make the
		// list grow.
		_totalSize = 445; //default value

		_spawnPosY = _spawnStartY;


		if (_removeAdCell != null)
        {
			if (!isRemoveAdPurchased)
			{
				SetPositionCell(_removeAdCell);
			}
			else
			{
				// After the purchase the cell is destroyed, the banner is hidden and the reference
				// is cleared, so later calls skip the cell.
				Destroy(_removeAdCell.gameObject);
				Singleton<AdManager>.Instance.ShowBanner(false);
				_removeAdCell = null;
			}
                
        }

        if (_coinCells != null)
        {
            for (int i = 0; i < _coinProducts.Length; i++)
            {
				SetPositionCell(_coinCells[i]);
            }
		}

		
		
		if (!_isRestoreButtonVisible)
		{
			_totalSize -= _eachSizeY * 0.5f;
		}
		// Adds a 20-unit margin below the last row.
		_rectTrs.sizeDelta = new Vector2(_rectTrs.sizeDelta.x, _totalSize + 20);

	}

	private void SetPositionCell(ShopCell cell)
	{
		cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _spawnPosY);
		_spawnPosY -= _eachSizeY;
		_totalSize += _eachSizeY;
	}

	public void OnPressedRestroeButton()
	{
		Singleton<BillingManager2>.Instance.RestorePurchase();
	}

	public void InitProducts()
	{
		Singleton<BillingManager2>.Instance.InitBillingManager2();

		if (!_isLoadAllProduct)
		{
			LoadProducts();
		}
	}

	[SerializeField]
	Text adRemovePopupBtnTxt;

	[SerializeField]
	private GameObject[] adsRemoveBtns;

	private void LoadProducts()
	{
		var removeAdPrice = Singleton<BillingManager2>.Instance.GetPriceByKeyword
		(
			ProductType.NonConsumable
			, "remove_ad"
		);

		var coinPrice = Singleton<BillingManager2>.Instance.GetPriceByKeyword
		(
			ProductType.Consumable
			, "coin"
		);

		// While prices load, the second remove-ad button is shown. The buttons swap back only once
		// every price has been read.
		if(adRemovePopupBtnTxt != null)
		{
			adsRemoveBtns[0].SetActive(false);
			adsRemoveBtns[1].SetActive(true);
		}

		// If either price list is missing, every cell shows no price and the flag stays false, so
		// the next Init tries again.
		if (removeAdPrice == null || coinPrice == null)
        {
			if(_removeAdCell != null)
				_removeAdCell.SetPrice(null);

			for (int i = 0; i < _coinProducts.Length; i++)
			{
				_coinCells[i].SetPrice(null);
			}

            _isLoadAllProduct = false;
            return;
        }

		// An empty remove-ad price list leaves that cell's price unchanged.
		if (_removeAdCell != null && removeAdPrice.Length != 0)
            _removeAdCell.SetPrice(removeAdPrice[0]);

		for(int i = 0; i < _coinProducts.Length; i++)
		{
			_coinCells[i].SetPrice(coinPrice[i]);
		}

		if (adRemovePopupBtnTxt != null)
		{
			adRemovePopupBtnTxt.text = removeAdPrice[0];
			adsRemoveBtns[0].SetActive(true);
			adsRemoveBtns[1].SetActive(false);
		}

		_isLoadAllProduct = true;
	}

	 public void OnPressedAdBtn()
	{
		// The test build grants the reward at once without showing a video.
		if (!Singleton<Main>.Instance.commonSetting.isForTestFlight)
		{
			Singleton<AdManager>.Instance.ShowRewardVideo(RewardPlacement.GetCoin, GetAdReward);
		}
		 else
		{
			GetAdReward();
		}
	}

	public void GetAdReward()
	{
		CoinManager.Instance.UpdateCoinUI(SdbManager.GetSdbOrNull<CommonSetting>().adReward, transform.position, 0.5f);
	}
	

	public override void OnPressedBackKey()
	{
		base.OnPressedBackKey();

	}

	public override void OnPressedCloseButton()
	{
		base.OnPressedCloseButton();

		
	}


	public void ChangeBtn( bool _isOn)
	{
		// The ad button shows only when a reward is available and the coin placement is not
		// capped. In the test build it always shows.
		bool isShow = _isOn && !Singleton<AdManager>.Instance.IsCapped(RewardPlacement.GetCoin);

		if (Singleton<Main>.Instance.commonSetting.isForTestFlight)
		{
			isShow = true;
		}

		adsBtns[0].SetActive(isShow);
		adsBtns[1].SetActive(!isShow);

		adsBtnAnim.PlayInFixedTime("StoreAdBtn", 0, 0);
	}
}
