/*
 * Plain data holders for each cross-promotion format: its sprites or video path, plus Android and
 * iOS store links. Each has a readiness check that views such as CrossBanner consult before
 * showing content or opening a link. The check is true only when the required assets are set and
 * both links are non-empty.
 */
using UnityEngine;

namespace NewCrossPromotion
{
    public class InterModel
    {
        public Sprite content;
        public Sprite btn_play;
        public string andLink;
        public string iosLink;
        
        public bool IsDownDone()
        {
            return content != null &&
                   btn_play != null &&
                   !string.IsNullOrEmpty(andLink) && !string.IsNullOrEmpty(iosLink);
        }
    }

    public class VideoModel
    {
        public string videoPath;
        public Sprite btn_play;
        public string andLink;
        public string iosLink;
        
        public bool IsDownDone()
        {
            // Checks only that the path string is non-empty. Whether the file exists is not
            // checked.
            return !string.IsNullOrEmpty(videoPath) &&
                   !string.IsNullOrEmpty(andLink) && !string.IsNullOrEmpty(iosLink) &&
                   btn_play != null;
        }
    }

    public class BannerModel
    {
        public Sprite appIcon;
        public Sprite bannerBg;
        public string andLink;
        public string iosLink;
        public bool IsDownDone()
        {
            return appIcon != null && bannerBg != null && !string.IsNullOrEmpty(andLink) && !string.IsNullOrEmpty(iosLink);
        }
    }

    public class BannerIconModel
    {
        public Sprite appIcon;
        public string appName;
        public string andLink;
        public string iosLink;
        public bool IsAllDownloadDone()
        {
            // The name only needs to be non-null, so an empty name still counts as ready, unlike
            // the links.
            return appIcon != null && appName != null && !string.IsNullOrEmpty(andLink) && !string.IsNullOrEmpty(iosLink);
        }
    }

    public class BannerVideoModel
    {
        public string videoPath;
        public string andLink;
        public string iosLink;
        public bool IsDownDone()
        {
            return !string.IsNullOrEmpty(videoPath) && !string.IsNullOrEmpty(andLink) && !string.IsNullOrEmpty(iosLink);
        }
    }

}
