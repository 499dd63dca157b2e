/*
 * Exposes a fixed set of localized UI strings as static read-only properties. Each property
 * forwards one hard-coded key to LocalizationManager.GetTranslation and returns whatever that call
 * produces. No fields are declared, so nothing is cached and there is no setup order to respect
 * within this class. Every read performs a fresh lookup, and a caller that stores a returned
 * string keeps that value until it reads the property again. All getters pass the same trailing
 * literal arguments, so the key string is the only thing that differs between properties.
 */
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Static so callers write ScriptLocalization.close without holding an instance. Adding a
	/// string means adding one more getter of the same shape, with the key literal spelled exactly
	/// as the entry it should find, because the lookup uses that literal and never the property
	/// name.
	/// </summary>
	public static class ScriptLocalization
	{
		public static string ApplicationName
		{
			get
			{
				// The key "ApplicationName" is separate from the "appName" key further down; the
				// two properties query different entries and nothing here ties their results
				// together.
				return LocalizationManager.GetTranslation("ApplicationName", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// A C# identifier cannot contain a space, so the property uses an underscore while the key
		/// keeps the space: reading BIG_STAGE looks up "BIG STAGE".
		/// </summary>
		public static string BIG_STAGE
		{
			get
			{
				// Rewriting this literal as "BIG_STAGE" would query a different key, so the
				// literal and the translation data have to change together.
				return LocalizationManager.GetTranslation("BIG STAGE", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Font1 through Font5 pass the keys "Font1" to "Font5"; each returns a plain string from
		/// GetTranslation like every other property here, and this class applies nothing
		/// font-specific to it.
		/// </summary>
		public static string Font1
		{
			get
			{
				return LocalizationManager.GetTranslation("Font1", true, 0, true, false, null, null);
			}
		}

		public static string Font2
		{
			get
			{
				return LocalizationManager.GetTranslation("Font2", true, 0, true, false, null, null);
			}
		}

		public static string Font3
		{
			get
			{
				return LocalizationManager.GetTranslation("Font3", true, 0, true, false, null, null);
			}
		}

		public static string Font4
		{
			get
			{
				return LocalizationManager.GetTranslation("Font4", true, 0, true, false, null, null);
			}
		}

		public static string Font5
		{
			get
			{
				return LocalizationManager.GetTranslation("Font5", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// "Level" and "Stage" start with a capital letter while most keys here start lowercase.
		/// The literal is passed exactly as written, so giving the property a lowercase style must
		/// leave the string untouched.
		/// </summary>
		public static string Level
		{
			get
			{
				return LocalizationManager.GetTranslation("Level", true, 0, true, false, null, null);
			}
		}

		public static string MailTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("MailTitle", true, 0, true, false, null, null);
			}
		}

		public static string Stage
		{
			get
			{
				return LocalizationManager.GetTranslation("Stage", true, 0, true, false, null, null);
			}
		}

		public static string WORD
		{
			get
			{
				return LocalizationManager.GetTranslation("WORD", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Keys ending in _And and _iOS come in pairs of separate entries. This class exposes both
		/// and does not choose one by platform, so the caller has to read the property that fits
		/// the running device.
		/// </summary>
		public static string activationCloudDesc_And
		{
			get
			{
				return LocalizationManager.GetTranslation("activationCloudDesc_And", true, 0, true, false, null, null);
			}
		}

		public static string activationCloudDesc_iOS
		{
			get
			{
				return LocalizationManager.GetTranslation("activationCloudDesc_iOS", true, 0, true, false, null, null);
			}
		}

		public static string additionalWords
		{
			get
			{
				return LocalizationManager.GetTranslation("additionalWords", true, 0, true, false, null, null);
			}
		}

		public static string alreadyFoundWord
		{
			get
			{
				return LocalizationManager.GetTranslation("alreadyFoundWord", true, 0, true, false, null, null);
			}
		}

		public static string appName
		{
			get
			{
				return LocalizationManager.GetTranslation("appName", true, 0, true, false, null, null);
			}
		}

		public static string askSyncDesc_And
		{
			get
			{
				return LocalizationManager.GetTranslation("askSyncDesc_And", true, 0, true, false, null, null);
			}
		}

		public static string askSyncDesc_iOS
		{
			get
			{
				return LocalizationManager.GetTranslation("askSyncDesc_iOS", true, 0, true, false, null, null);
			}
		}

		public static string askSyncTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("askSyncTitle", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Names ending in Ment and Title form pairs such as bonusWordMent and bonusWordTitle; each
		/// half is its own key and its own lookup, so showing both costs two GetTranslation calls.
		/// </summary>
		public static string bonusWordMent
		{
			get
			{
				return LocalizationManager.GetTranslation("bonusWordMent", true, 0, true, false, null, null);
			}
		}

		public static string bonusWordTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("bonusWordTitle", true, 0, true, false, null, null);
			}
		}

		public static string checkCloudActivation_And
		{
			get
			{
				return LocalizationManager.GetTranslation("checkCloudActivation_And", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Same as its _And partner above, but for the "checkCloudActivation_iOS" key; the two
		/// never share a result through this class.
		/// </summary>
		public static string checkCloudActivation_iOS
		{
			get
			{
				return LocalizationManager.GetTranslation("checkCloudActivation_iOS", true, 0, true, false, null, null);
			}
		}

		public static string close
		{
			get
			{
				return LocalizationManager.GetTranslation("close", true, 0, true, false, null, null);
			}
		}

		public static string coin
		{
			get
			{
				return LocalizationManager.GetTranslation("coin", true, 0, true, false, null, null);
			}
		}

		public static string collect
		{
			get
			{
				return LocalizationManager.GetTranslation("collect", true, 0, true, false, null, null);
			}
		}

		public static string completed
		{
			get
			{
				return LocalizationManager.GetTranslation("completed", true, 0, true, false, null, null);
			}
		}

		public static string credit
		{
			get
			{
				return LocalizationManager.GetTranslation("credit", true, 0, true, false, null, null);
			}
		}

		public static string dailyGiftMent
		{
			get
			{
				return LocalizationManager.GetTranslation("dailyGiftMent", true, 0, true, false, null, null);
			}
		}

		public static string dailyGiftTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("dailyGiftTitle", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The key equals the property name letter for letter, and only an _And form of it exists
		/// in this class. The property can be renamed freely, but the literal must keep matching
		/// the entry it is meant to find.
		/// </summary>
		public static string deativationCloudDesc_And
		{
			get
			{
				return LocalizationManager.GetTranslation("deativationCloudDesc_And", true, 0, true, false, null, null);
			}
		}

		public static string dictionaryMent
		{
			get
			{
				return LocalizationManager.GetTranslation("dictionaryMent", true, 0, true, false, null, null);
			}
		}

		public static string dictionaryTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("dictionaryTitle", true, 0, true, false, null, null);
			}
		}

		public static string gameDataSyncDesc_And
		{
			get
			{
				return LocalizationManager.GetTranslation("gameDataSyncDesc_And", true, 0, true, false, null, null);
			}
		}

		public static string gameDataSyncDesc_iOS
		{
			get
			{
				return LocalizationManager.GetTranslation("gameDataSyncDesc_iOS", true, 0, true, false, null, null);
			}
		}

		public static string gameDataSyncTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("gameDataSyncTitle", true, 0, true, false, null, null);
			}
		}

		public static string gameLanguage
		{
			get
			{
				return LocalizationManager.GetTranslation("gameLanguage", true, 0, true, false, null, null);
			}
		}

		public static string hint
		{
			get
			{
				return LocalizationManager.GetTranslation("hint", true, 0, true, false, null, null);
			}
		}

		public static string hintTutorial
		{
			get
			{
				return LocalizationManager.GetTranslation("hintTutorial", true, 0, true, false, null, null);
			}
		}

		public static string howToPlayTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("howToPlayTitle", true, 0, true, false, null, null);
			}
		}

		public static string lackCoinTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("lackCoinTitle", true, 0, true, false, null, null);
			}
		}

		public static string levelButton
		{
			get
			{
				return LocalizationManager.GetTranslation("levelButton", true, 0, true, false, null, null);
			}
		}

		public static string levelClearTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("levelClearTitle", true, 0, true, false, null, null);
			}
		}

		public static string login
		{
			get
			{
				return LocalizationManager.GetTranslation("login", true, 0, true, false, null, null);
			}
		}

		public static string luckyWheelTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("luckyWheelTitle", true, 0, true, false, null, null);
			}
		}

		public static string music
		{
			get
			{
				return LocalizationManager.GetTranslation("music", true, 0, true, false, null, null);
			}
		}

		public static string newStageTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("newStageTitle", true, 0, true, false, null, null);
			}
		}

		public static string next
		{
			get
			{
				return LocalizationManager.GetTranslation("next", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The short keys "no", "ok" and "yes" are returned with no trimming or case change, so any
		/// formatting of the button text comes from the translation data alone.
		/// </summary>
		public static string no
		{
			get
			{
				return LocalizationManager.GetTranslation("no", true, 0, true, false, null, null);
			}
		}

		public static string notIncludedWord
		{
			get
			{
				return LocalizationManager.GetTranslation("notIncludedWord", true, 0, true, false, null, null);
			}
		}

		public static string notIncludedWordTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("notIncludedWordTitle", true, 0, true, false, null, null);
			}
		}

		public static string ok
		{
			get
			{
				return LocalizationManager.GetTranslation("ok", true, 0, true, false, null, null);
			}
		}

		public static string play
		{
			get
			{
				return LocalizationManager.GetTranslation("play", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Keys with a numeric suffix, such as "push1", "removeAdDesc2" and "storeTitle2", are
		/// independent entries; the class does no numbering or fallback between, for example,
		/// "removeAdDesc" and "removeAdDesc2".
		/// </summary>
		public static string push1
		{
			get
			{
				return LocalizationManager.GetTranslation("push1", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The removeAd group reads four separate keys: "removeAd", "removeAdDesc", "removeAdDesc2"
		/// and "removeAdTitle". A screen that shows all of them triggers four lookups per read.
		/// </summary>
		public static string removeAd
		{
			get
			{
				return LocalizationManager.GetTranslation("removeAd", true, 0, true, false, null, null);
			}
		}

		public static string removeAdDesc
		{
			get
			{
				return LocalizationManager.GetTranslation("removeAdDesc", true, 0, true, false, null, null);
			}
		}

		public static string removeAdDesc2
		{
			get
			{
				return LocalizationManager.GetTranslation("removeAdDesc2", true, 0, true, false, null, null);
			}
		}

		public static string removeAdTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("removeAdTitle", true, 0, true, false, null, null);
			}
		}

		public static string restore
		{
			get
			{
				return LocalizationManager.GetTranslation("restore", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Each review string (close, desc, feedback, rate, title) is a separate lookup, so a
		/// screen reading all five reaches GetTranslation five times.
		/// </summary>
		public static string reviewClose
		{
			get
			{
				return LocalizationManager.GetTranslation("reviewClose", true, 0, true, false, null, null);
			}
		}

		public static string reviewDesc
		{
			get
			{
				return LocalizationManager.GetTranslation("reviewDesc", true, 0, true, false, null, null);
			}
		}

		public static string reviewFeedback
		{
			get
			{
				return LocalizationManager.GetTranslation("reviewFeedback", true, 0, true, false, null, null);
			}
		}

		public static string reviewRate
		{
			get
			{
				return LocalizationManager.GetTranslation("reviewRate", true, 0, true, false, null, null);
			}
		}

		public static string reviewTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("reviewTitle", true, 0, true, false, null, null);
			}
		}

		public static string reward
		{
			get
			{
				return LocalizationManager.GetTranslation("reward", true, 0, true, false, null, null);
			}
		}

		public static string seeMore
		{
			get
			{
				return LocalizationManager.GetTranslation("seeMore", true, 0, true, false, null, null);
			}
		}

		public static string settingTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("settingTitle", true, 0, true, false, null, null);
			}
		}

		public static string showAdDesc
		{
			get
			{
				return LocalizationManager.GetTranslation("showAdDesc", true, 0, true, false, null, null);
			}
		}

		public static string showAdTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("showAdTitle", true, 0, true, false, null, null);
			}
		}

		public static string sound
		{
			get
			{
				return LocalizationManager.GetTranslation("sound", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// A C# identifier cannot contain '&amp;', so this property is named sound_music while its
		/// key is "sound&amp;music"; reading it looks up "sound&amp;music", not "sound_music".
		/// </summary>
		public static string sound_music
		{
			get
			{
				// Like BIG_STAGE above, this is one of the two getters whose key differs from the
				// property name, so a search by property name will not find the entry.
				return LocalizationManager.GetTranslation("sound&music", true, 0, true, false, null, null);
			}
		}

		public static string spin
		{
			get
			{
				return LocalizationManager.GetTranslation("spin", true, 0, true, false, null, null);
			}
		}

		public static string stageClearTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("stageClearTitle", true, 0, true, false, null, null);
			}
		}

		public static string stageTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("stageTitle", true, 0, true, false, null, null);
			}
		}

		public static string storeTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("storeTitle", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// storeTitle and storeTitle2 are distinct keys; the second does not fall back to the first
		/// here when it is read.
		/// </summary>
		public static string storeTitle2
		{
			get
			{
				return LocalizationManager.GetTranslation("storeTitle2", true, 0, true, false, null, null);
			}
		}

		public static string tutoSetting
		{
			get
			{
				return LocalizationManager.GetTranslation("tutoSetting", true, 0, true, false, null, null);
			}
		}

		public static string tutorialMent
		{
			get
			{
				return LocalizationManager.GetTranslation("tutorialMent", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// unknown and unknown2 are two separate keys, and this class gives them no meaning beyond
		/// passing each one to the lookup.
		/// </summary>
		public static string unknown
		{
			get
			{
				return LocalizationManager.GetTranslation("unknown", true, 0, true, false, null, null);
			}
		}

		public static string unknown2
		{
			get
			{
				return LocalizationManager.GetTranslation("unknown2", true, 0, true, false, null, null);
			}
		}

		public static string useHintDesc
		{
			get
			{
				return LocalizationManager.GetTranslation("useHintDesc", true, 0, true, false, null, null);
			}
		}

		public static string watchSmall
		{
			get
			{
				return LocalizationManager.GetTranslation("watchSmall", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Every getter down to the end keeps the same argument list as the rest; a different
		/// argument in one getter would make only that key behave differently from all the others.
		/// </summary>
		public static string worldMapTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("worldMapTitle", true, 0, true, false, null, null);
			}
		}

		public static string yes
		{
			get
			{
				// Like every other property, this returns the GetTranslation result directly, with
				// no null or empty check, so whatever that call yields for a key it cannot resolve
				// reaches the caller unchanged.
				return LocalizationManager.GetTranslation("yes", true, 0, true, false, null, null);
			}
		}
	}
}
