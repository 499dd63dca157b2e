using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace NewCrossPromotion
{
	/// <summary>
	/// Video banner slot of a clear popup: slot 0 for a level clear, slot 1 for a stage clear.
	/// Like CrossVideo, it hides through the CanvasGroup so the player keeps preparing.
	/// </summary>
	public class BannerVideo : MonoBehaviour
	{
		[SerializeField] private RawImage _rawImage;
		[SerializeField] private VideoPlayer _videoPlayer;
		[SerializeField] private CanvasGroup _group;

		private BannerVideoModel _model;
		private WaitForSeconds _waitForSeconds = new WaitForSeconds(1);

		private bool IsCanShow
		{
			get { return _model != null && _model.IsDownDone(); }
		}

		public IEnumerator PlayVideo(bool isShowNow)
		{
			if (!IsCanShow) yield break;

			SetCanvasGroup(false);

			// As in CrossVideo: isShowNow waits for preparation, otherwise an unprepared player
			// gives up without showing.
			if (isShowNow)
			{
				while (!_videoPlayer.isPrepared)
				{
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
		}

		public void BindResources(BannerVideoModel bannerVideoModel, bool videoShowNow)
		{
			SetCanvasGroup(false);

			_model = bannerVideoModel;
			_videoPlayer.url = bannerVideoModel.videoPath;
			_videoPlayer.Prepare();

			if (videoShowNow)
			{
				StartCoroutine(PlayVideo(true));
			}
		}

		public void OnPressedBannerVideo()
		{
			if (!IsCanShow) return;
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _model.iosLink : _model.andLink);
		}

		public void OnPressedCloseButton()
		{
			_videoPlayer.Pause();
			SetCanvasGroup(false);

			// Both slots share the model, so closing one releases the banner video for both.
			NewCrossPromotionManager.Instance.ReleaseAssets(CrossPromoType.banner_video);
		}

		private void SetCanvasGroup(bool isActive)
		{
			_group.alpha = isActive ? 1 : 0;
			_group.interactable = isActive;
			_group.blocksRaycasts = isActive;
		}
	}
}
