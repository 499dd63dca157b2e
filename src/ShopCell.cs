/*
 * Fills a shop cell from a ShopCellInfo and handles its button. The cell first shows the info's
 * button text with objects[1] active. Once a price is given, SetPrice swaps to objects[0] and
 * shows the price instead. A press either opens the ad removal popup or starts a consumable
 * purchase of the cell's product id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using RenneVio.Patterns;

/// <summary>
/// 상점 아이템정보 담은 클래스
/// </summary>
public class ShopCellInfo
{
    public ShopCellType cellType;
    public Sprite iconSprite;
    public string productName;
    public string buttonText;
    public string productId;

    /// <summary>
    /// 기본 생성자
    /// </summary>
    public ShopCellInfo()
    { }
}

/// <summary>
/// 상점 Cell 클래스
/// </summary>
public class ShopCell : MonoBehaviour
{
    [SerializeField] private Image _cellIcon;
    [SerializeField] public Text _productText;
    [SerializeField] private Text _buttonText;
    [SerializeField] private ShopCellType _cellType;


    private string _productId;

    [SerializeField]
    private GameObject[] objects;

    public GameObject image;

    public void PreInit(ShopCellInfo shopCellInfo)
    {
        _cellIcon.sprite = shopCellInfo.iconSprite;
        _productText.text = shopCellInfo.productName;
        _buttonText.text = shopCellInfo.buttonText;
        _productId = shopCellInfo.productId;
        _cellType = shopCellInfo.cellType;

        objects[0].SetActive(false);
        objects[1].SetActive(true);
    }

    public void SetPrice(string price)
    {
        // A null or empty price leaves the preset text and objects as they are.
        if (string.IsNullOrEmpty(price)) return;

        objects[0].SetActive(true);
        objects[1].SetActive(false);
        
        _buttonText.text = price;
    }

    /// <summary>
    /// Cell버튼을 눌렀을 때 호출
    /// </summary>
    public virtual void OnPressedCellButton()
    {

        switch (_cellType)
        {
            case ShopCellType.AdRemove:
                // If PopupManager has already removed AD_REMOVE for a user without ads, ShowPopup
                // only logs an error; any cell type other than these two throws.
                Singleton<PopupManager>.Instance.ShowPopup(PopupType.AD_REMOVE);
                break;

            case ShopCellType.Coin:
                Singleton<BillingManager2>.Instance.BuyItem(_productId, ProductType.Consumable);
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
