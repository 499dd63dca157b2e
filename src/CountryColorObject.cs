/*
 * Tints an Image with one color from the country table, picked by this object's configured kind
 * and a country index given by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Sdb;

public class CountryColorObject : MonoBehaviour
{
    [SerializeField] private COUNTRY_COLOR myColorKind;
    [SerializeField]private Image image;

    [SerializeField]private CountryData countryData;

    private void Awake()
    {
        image = GetComponent<Image>();
        countryData = SdbManager.GetSdbOrNull<CountryData>();
    }

    public void ChangeColor(int _idx)
    {
        // Kinds not handled by the switch leave the color black.
        Color color = Color.black;
        switch (myColorKind)
        {
            case COUNTRY_COLOR.CAP:
                // _idx must be a valid index into countryDatas, or the lookup throws before the
                // null-image check is reached.
                color = countryData.countryDatas[_idx].mainColor;
                break;

            case COUNTRY_COLOR.EXIT:
                color = countryData.countryDatas[_idx].closeBtnColor;
                break;

            case COUNTRY_COLOR.NEXT:
                color = countryData.countryDatas[_idx].nextBtnColor;
                break;
        }

        if (image == null) return;

        image.color = color;
    }
}
