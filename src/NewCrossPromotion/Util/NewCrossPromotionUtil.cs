/*
 * Builds the download URLs used by the cross-promotion manager from the device's system language,
 * and holds two small UI helpers. GetCurRegionBaseURL joins the S3 host, a region endpoint and a
 * bucket, both chosen by language. GetResourceBaseAppURL adds the res folder, type and app name,
 * and GetTimeStamp supplies the query suffix the manager appends to each request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NewCrossPromotion.Util
{
    public static class NewCrossPromotionUtil
    {
        // 지역(S3)에 따른 BaseURL 반환
        public static string GetCurRegionBaseURL()
        {
            return "https://s3" + GetRegionEndPoint() + ".amazonaws.com/" + GetS3BucketName();
        }

        // 지역(BaseURL) + App의 리소스(CrossPromoType) + 앱 이름
        public static string GetResourceBaseAppURL(CrossPromoType crossPromoType, string appName)
        {
            if(string.IsNullOrEmpty(appName))
            {
                return "";
            }

            // The enum converts to its member name, so type banner_icon and app AppA give
            // "res/banner_icon/AppA/" after the base URL.
            return GetCurRegionBaseURL() + "res/" + crossPromoType + "/" + appName + "/";
        }

        // S3에서 "`s3-` 부분 + endPoint + `.amazonaws.com/`" 의 endPoint를 반환(language)
        public static string GetRegionEndPoint()
        {
            string endPoint = "";

            // English and any language not listed get an empty endpoint. Korean's starts with a
            // dot while the others start with a hyphen, both placed right after the "s3" prefix.
            switch(Application.systemLanguage)
            {
                case SystemLanguage.English:
                    endPoint = "";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    endPoint = "-ap-southeast-1";
                    break;
                case SystemLanguage.Japanese:
                    endPoint = "-ap-northeast-1";
                    break;
                case SystemLanguage.Korean:
                    endPoint = ".ap-northeast-2";
                    break;
            }
            return endPoint;
        }

        // S3에서 버킷 이름을 반환(language)
        public static string GetS3BucketName()
        {
            string bucketName = "";

            // Unlisted languages fall back to the us bucket, matching the empty endpoint chosen
            // above.
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    bucketName = "new-mpcrosspromotion-kr/";
                    break;
                case SystemLanguage.Japanese:
                    bucketName = "new-mpcrosspromotion-jp/";
                    break;
                case SystemLanguage.English:
                    bucketName = "new-mpcrosspromotion-us/";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    bucketName = "new-mpcrosspromotion-cn/";
                    break;
                default:
                    bucketName = "new-mpcrosspromotion-us/";
                    break;
            }

            return bucketName;
        }

        public static string GetTimeStamp() {
            // Counts whole seconds since 1970 UTC, so two requests made in the same second get the
            // same suffix.
            var unixTime = (int)((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
            return "?t=" + unixTime;
        }

        // 공통으로 쓰는 CloseBtn 스프라이트 
        public static Sprite GetBtnCloseSprite() {
            return Resources.Load<Sprite>("btn_close");
		}
        public static void AttachAndSetNative(this Image img, Sprite spr) {
            img.sprite = spr;
            // Resizes the Image to the sprite's pixel size after assigning it.
            img.SetNativeSize();
        }
    }
}
