/*
 * Shows a cross-promotion banner that slides in from the left, then keeps bouncing its app icon,
 * and opens a store link when pressed. BindResources supplies the model and sprites.
 * SetPrePosition resets the layout before each showing. ShowBanner runs as a coroutine that plays
 * the slide and starts the icon loop. The RectTransform and its rest position are cached on
 * whichever of the first two calls comes first.
 */
using DG.Tweening;
using NewCrossPromotion.Util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace NewCrossPromotion
{
    public class CrossBanner : MonoBehaviour
    {
        [SerializeField] private Image _bannerBg;
        [SerializeField] private Image _appIcon;

        private BannerModel _model;
        private RectTransform _rectTrs;
        private Coroutine _iconAni;
        private Vector2 _oriAnchoredPos;

        private bool IsCanShow
        {
            get { return _model != null && _model.IsDownDone(); }
        }

        public void BindResources(BannerModel model)
        {
            if (_rectTrs == null)
            {
                _rectTrs = GetComponent<RectTransform>();
                // Captured only once, so rebinding after the banner has moved does not replace the
                // rest position with a moved one.
                _oriAnchoredPos = _rectTrs.anchoredPosition;
            }
            _model = model;
            _bannerBg.AttachAndSetNative(model.bannerBg);
            _appIcon.AttachAndSetNative(model.appIcon);
        }

        public void SetPrePosition()
        {
            gameObject.SetActive(true);

            // The original anchored position is captured by whichever of this and BindResources
            // first caches the RectTransform.
            if (_rectTrs == null)
            {
                _rectTrs = GetComponent<RectTransform>();
                _oriAnchoredPos = _rectTrs.anchoredPosition;
            }

            _rectTrs.anchoredPosition = _oriAnchoredPos;
            _appIcon.transform.localPosition = new Vector3(92, 0);
        }

        public virtual IEnumerator ShowBanner()
        {
            if (_model == null) yield break;

            // Jumps to X = -960 while keeping the current Y, then slides to X = 0 over 0.4 s
            // before the icon loop starts.
            _rectTrs.anchoredPosition = new Vector2(-960, _rectTrs.anchoredPosition.y);
            yield return _rectTrs.DOAnchorPosX(0, 0.4f).WaitForCompletion();

            if (_iconAni != null)
            {
                // Stopping the earlier loop keeps repeated ShowBanner calls from running two icon
                // animations at once.
                StopCoroutine(_iconAni);
            }
            _iconAni = StartCoroutine(PlayAppIconAni());
            yield return null;
        }

        private IEnumerator PlayAppIconAni()
        {
            var iconTrs = _appIcon.transform;
            // The icon rises 0.3 s, bounces down 0.7 s, then rests 5 s. The condition is checked
            // only once per cycle.
            while (enabled)
            {
                yield return iconTrs.DOLocalMoveY(110f, 0.3f).WaitForCompletion();
                yield return iconTrs.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBounce, 2).WaitForCompletion();
                yield return new WaitForSeconds(5);
            }
            iconTrs.DOLocalMoveY(0, 0);
        }

        public void OnPressedCrossBanner()
        {
            if (!IsCanShow) return;
            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _model.iosLink : _model.andLink);
        }
    }
}
