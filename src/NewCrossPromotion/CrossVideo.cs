/*
 * Plays a cross-promotion video inside a canvas group that stays invisible and non-interactive
 * until playback starts. BindResources sets the URL and begins preparation, and can start
 * PlayVideo at once. PlayVideo either waits for preparation or requires it before revealing the
 * group. Closing pauses playback, asks the manager to release video assets and destroys the
 * object, which also ends any running coroutine.
 */
using DG.Tweening;
using NewCrossPromotion.Util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace NewCrossPromotion
{
	public class CrossVideo : MonoBehaviour
	{
		[SerializeField] private RawImage _rawImage;
		[SerializeField] private Image _closeImage;
		[SerializeField] private Image _playButtonImage;
		[SerializeField] private VideoPlayer _videoPlayer;
		[SerializeField] private CanvasGroup _group;

		private VideoModel _model;
		/// <summary>
		/// Created once and reused by the polling loop, so no new wait object is made each second.
		/// </summary>
		private WaitForSeconds _waitForSeconds = new WaitForSeconds(1);

		private bool IsCanShow
		{
			get { return _model != null && _model.IsDownDone(); }
		}

		public IEnumerator PlayVideo(bool isShowNow)
		{
			if (!IsCanShow) yield break;
			
			SetCanvasGroup(false);

			// With isShowNow, the coroutine polls once a second until the player is prepared.
			// Otherwise it gives up if preparation has not finished.
			if (isShowNow)
			{
				while (!_videoPlayer.isPrepared)
				{
					Debug.Log("IS PREARED: " + _videoPlayer.isPrepared);
					yield return _waitForSeconds;
				}
			}
			else
			{
				if (!_videoPlayer.isPrepared) yield break;
			}
			
			SetCanvasGroup(true);
			_rawImage.texture = _videoPlayer.texture;
			_videoPlayer.Play();

			Transform playButtonShadowTrs = _playButtonImage.transform;
			playButtonShadowTrs.DOKill();
			playButtonShadowTrs.localScale = Vector3.one;
			playButtonShadowTrs.DOScale(0.95f, 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		}

		public void BindResources(VideoModel videoModel, bool videoShowNow)
		{
			SetCanvasGroup(false);
			
			_model = videoModel;
			_videoPlayer.url = videoModel.videoPath;
			_videoPlayer.Prepare();

			_closeImage.sprite = NewCrossPromotionUtil.GetBtnCloseSprite();
			_playButtonImage.sprite = videoModel.btn_play;
			
			if (videoShowNow)
			{
				StartCoroutine(PlayVideo(true));
			}

		}

		public void OnPressedCrossVideo()
		{
			if (!IsCanShow) return;
			Debug.Log("_model.andLink: " + _model.andLink);
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _model.iosLink : _model.andLink);
		}

		public void OnPressedCloseButton()
		{
			_playButtonImage.transform.DOKill();
			_videoPlayer.Pause();
			SetCanvasGroup(false);

			NewCrossPromotionManager.Instance.ReleaseAssets(CrossPromoType.video);
			DestroyImmediate(gameObject);
		}

		private void SetCanvasGroup(bool isActive)
		{
			_group.alpha = isActive ? 1 : 0;
			_group.interactable = isActive;
			_group.blocksRaycasts = isActive;
		}

		/// <summary>
		/// Returns 1 after SetCanvasGroup(true) and 0 after SetCanvasGroup(false).
		/// </summary>
		public float GetAlpha()
		{
			return _group.alpha;
		}
	}
}
