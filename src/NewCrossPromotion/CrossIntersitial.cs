/*
 * Shows a full-screen cross-promotion interstitial with a pulsing play button, and opens the
 * platform's store link when tapped. BindResources accepts only a complete model and can show it
 * at once. Closing stops the pulse and hides the object.
 */
using DG.Tweening;
using NewCrossPromotion.Util;
using UnityEngine;
using UnityEngine.UI;

namespace NewCrossPromotion
{
	public class CrossIntersitial : MonoBehaviour
	{
		[SerializeField] private Image _closeImage;
		[SerializeField] private Image _contentImage;
		[SerializeField] private Image _playButtonImage;
		[SerializeField] private Transform _playButtonTrs;

		private InterModel _interModel;

		private bool IsCanShow
		{
			get { return _interModel != null && _interModel.IsDownDone(); }
		}

		public void BindResources(InterModel curInterModel, bool showImmediately)
		{
			// An incomplete model is ignored, and any model bound earlier stays bound.
			if (curInterModel == null || !curInterModel.IsDownDone()) return;

			_interModel = curInterModel;
			_closeImage.AttachAndSetNative(NewCrossPromotionUtil.GetBtnCloseSprite());
			_contentImage.AttachAndSetNative(_interModel.content);
			_playButtonImage.AttachAndSetNative(_interModel.btn_play);
			
			if (showImmediately)
			{
				ShowIntersitial();
			}
		}

		public void ShowIntersitial()
		{
			if (!IsCanShow) return;
			gameObject.SetActive(true);

			// Killing the tween and resetting the scale first keeps repeated shows from stacking
			// pulses. The loop then shrinks to 0.95 and back every 0.4 s, forever.
			_playButtonTrs.DOKill();
			_playButtonTrs.localScale = Vector3.one;
			_playButtonTrs.DOScale(0.95f, 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		}

		public void OnPressedCloseButton()
		{
			_playButtonTrs.DOKill();
			gameObject.SetActive(false);
		}

		public void OnPressedInter()
		{
			if (!IsCanShow) return;
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _interModel.iosLink : _interModel.andLink);
		}
	}
}
