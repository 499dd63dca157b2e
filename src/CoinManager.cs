/*
 * Shows and animates the player's coin count for the current language slot, and fades the coin bar
 * in and out. PreInit publishes the component as Instance and loads the balance. UpdateCoinUI adds
 * to the cached balance and saves it at once, then tweens the shown number toward the new total
 * while the text scales up and back. The Coin setter is the only place the text is written, so the
 * tween updates the display through it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenneVio.Patterns;

public class CoinManager : CanvasRootObject
{
    public static CoinManager Instance;

    public ParticleSystem[] coinParticle;

    [SerializeField]
    Text coinTxt;

    [SerializeField]
    Image plusBtn;

    public CanvasGroup canvas;

    public Color colors;

    /// <summary>
    /// Holds the shown value, which lags behind the saved balance while a tween is running.
    /// </summary>
    int coin;
    public int Coin
    {
        get
        {
            return coin;
        }
        set
        {
            coin = value;
            coinTxt.text = coin.ToString();
        }
    }

    public bool isBlockBtn;

    public override void PreInit()
    {
        base.PreInit();

        // Other scenes reach this object through Instance (WorldMap calls SetColor on it), so
        // PreInit must run before they do.
        Instance = this;
        InitCoin();
    }

    public void InitCoin()
    {
        Coin = GameDataManager.userInfoCache.coin[GameDataManager.userInfoCache.currentLan];
    }

    public void UpdateCoinUI (int _setVal, Vector2 coinParticlePos, float setTime = 0.5f, float coinStartDelay = 0, float coinUpDelay = 0)
    {
        if(_setVal == 0) return;
        var userInfo = GameDataManager.userInfoCache;

        // The saved balance is written before the tween ends, so a second call adds to the new
        // total even while the text is still counting.
        int target = userInfo.coin[userInfo.currentLan] + _setVal;

        coinTxt.transform.DOScale(new Vector3(1.2f, 1.2f), setTime);
        DOTween.To(() => Coin, x => Coin = x, target, setTime).SetDelay(coinStartDelay).OnComplete(() =>
            {
                coinTxt.transform.DOScale(new Vector3(1f, 1f), 0.3f);
            });			

        userInfo.coin[userInfo.currentLan] = target;
        GameDataManager.Instance.SaveUserCache();

        // Invoke finds the method by its name, so renaming PlaySound stops the sound without any
        // compile error.
        Invoke("PlaySound", coinStartDelay);

        // A gain of exactly one uses the first particle system. Any other amount, including a
        // negative one, uses the second.
        if (_setVal == 1)
        {
            coinParticle[0].GetComponent<ParticleAttractorLinear>().Init(coinParticlePos, coinStartDelay, coinUpDelay);
        }
        else
        {
            coinParticle[1].GetComponent<ParticleAttractorLinear>().Init(coinParticlePos, coinStartDelay, coinUpDelay);
        }        
    }

    public void UpdateCoinUI(int _setVal)
    {
        if (_setVal == 0) return;

        var userInfo = GameDataManager.userInfoCache;

        int target = userInfo.coin[userInfo.currentLan] + _setVal;

        coinTxt.transform.DOScale(new Vector3(1.2f, 1.2f), 0.5f);
        DOTween.To(() => Coin, x => Coin = x, target, 0.5f).OnComplete(() =>
            {
                coinTxt.transform.DOScale(new Vector3(1f, 1f), 0.3f);
            });

        userInfo.coin[userInfo.currentLan] = target;
        GameDataManager.Instance.SaveUserCache();
    }

    public void OnCoinBar(float time = 0.2f)
    {
        // Skips the fade when the bar is already fully shown. The raycast switch takes effect at
        // once, before the fade finishes.
        if (canvas.alpha >= 1) return;
        
        canvas.DOFade(1, time);
        canvas.blocksRaycasts = true;
    }

    public void OffCoinBar(float time = 0.2f)
    {
        if (canvas.alpha <= 0) return;

        canvas.DOFade(0, time);
        canvas.blocksRaycasts = false;
    }

    public void SetColor(bool inGame)
    {
        if(inGame)
        {
            // Inside a game, the plus button is black at 40% alpha. Outside a game, both the text
            // and the plus button take the color set in the inspector.
            coinTxt.color = Color.white;
            Color plusColor = Color.black;
            plusColor.a = 0.4f;
            plusBtn.color = plusColor;
        }
        else
        {
            coinTxt.color = colors;
            plusBtn.color = colors;
        }
    }

    public void OnBtnDown()
    {
        if (isBlockBtn) return;
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.STORE);
    }

    public void PlaySound()
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Coin);
    }


}
