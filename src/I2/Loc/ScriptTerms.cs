/*
 * Compile-time string keys for localization terms, so code can refer to a term by constant instead
 * of retyping its name. Most constants equal their own identifier; two differ because their terms
 * contain characters that C# names cannot. Being const, each value is copied into calling code at
 * compile time, so changing one means recompiling everything that uses it.
 */
namespace I2.Loc
{
	public static class ScriptTerms
	{
		public const string ApplicationName = "ApplicationName";

		/// <summary>
		/// The term contains a space, so the identifier uses an underscore in its place.
		/// </summary>
		public const string BIG_STAGE = "BIG STAGE";

		/// <summary>
		/// Font1 through Font5 form a numbered series of terms.
		/// </summary>
		public const string Font1 = "Font1";

		public const string Font2 = "Font2";

		public const string Font3 = "Font3";

		public const string Font4 = "Font4";

		public const string Font5 = "Font5";

		public const string Level = "Level";

		public const string MailTitle = "MailTitle";

		public const string Stage = "Stage";

		public const string WORD = "WORD";

		/// <summary>
		/// The list restarts here at lowercase names, which fits ordinal sorting where uppercase
		/// letters come first. Terms ending in _And and _iOS are per-platform variants of the same
		/// text key, as with the two activation descriptions.
		/// </summary>
		public const string activationCloudDesc_And = "activationCloudDesc_And";

		public const string activationCloudDesc_iOS = "activationCloudDesc_iOS";

		public const string additionalWords = "additionalWords";

		public const string alreadyFoundWord = "alreadyFoundWord";

		public const string appName = "appName";

		public const string askSyncDesc_And = "askSyncDesc_And";

		public const string askSyncDesc_iOS = "askSyncDesc_iOS";

		public const string askSyncTitle = "askSyncTitle";

		public const string bonusWordMent = "bonusWordMent";

		public const string bonusWordTitle = "bonusWordTitle";

		public const string checkCloudActivation_And = "checkCloudActivation_And";

		public const string checkCloudActivation_iOS = "checkCloudActivation_iOS";

		public const string close = "close";

		public const string coin = "coin";

		public const string collect = "collect";

		public const string completed = "completed";

		public const string credit = "credit";

		public const string dailyGiftMent = "dailyGiftMent";

		public const string dailyGiftTitle = "dailyGiftTitle";

		/// <summary>
		/// This term has only an _And variant, so there is no _iOS key to select.
		/// </summary>
		public const string deativationCloudDesc_And = "deativationCloudDesc_And";

		public const string dictionaryMent = "dictionaryMent";

		public const string dictionaryTitle = "dictionaryTitle";

		public const string gameDataSyncDesc_And = "gameDataSyncDesc_And";

		public const string gameDataSyncDesc_iOS = "gameDataSyncDesc_iOS";

		public const string gameDataSyncTitle = "gameDataSyncTitle";

		public const string gameLanguage = "gameLanguage";

		public const string hint = "hint";

		public const string hintTutorial = "hintTutorial";

		public const string howToPlayTitle = "howToPlayTitle";

		public const string lackCoinTitle = "lackCoinTitle";

		public const string levelButton = "levelButton";

		public const string levelClearTitle = "levelClearTitle";

		public const string login = "login";

		public const string luckyWheelTitle = "luckyWheelTitle";

		public const string music = "music";

		public const string newStageTitle = "newStageTitle";

		public const string next = "next";

		public const string no = "no";

		public const string notIncludedWord = "notIncludedWord";

		public const string notIncludedWordTitle = "notIncludedWordTitle";

		public const string ok = "ok";

		public const string play = "play";

		public const string push1 = "push1";

		public const string removeAd = "removeAd";

		public const string removeAdDesc = "removeAdDesc";

		public const string removeAdDesc2 = "removeAdDesc2";

		public const string removeAdTitle = "removeAdTitle";

		public const string restore = "restore";

		public const string reviewClose = "reviewClose";

		public const string reviewDesc = "reviewDesc";

		public const string reviewFeedback = "reviewFeedback";

		public const string reviewRate = "reviewRate";

		public const string reviewTitle = "reviewTitle";

		public const string reward = "reward";

		public const string seeMore = "seeMore";

		public const string settingTitle = "settingTitle";

		public const string showAdDesc = "showAdDesc";

		public const string showAdTitle = "showAdTitle";

		public const string sound = "sound";

		/// <summary>
		/// The term contains an ampersand, which C# identifiers cannot, so an underscore takes its
		/// place.
		/// </summary>
		public const string sound_music = "sound&music";

		public const string spin = "spin";

		public const string stageClearTitle = "stageClearTitle";

		public const string stageTitle = "stageTitle";

		public const string storeTitle = "storeTitle";

		public const string storeTitle2 = "storeTitle2";

		public const string tutoSetting = "tutoSetting";

		public const string tutorialMent = "tutorialMent";

		public const string unknown = "unknown";

		/// <summary>
		/// unknown2, like removeAdDesc2 and storeTitle2, is a numbered variant kept separate from
		/// its base term.
		/// </summary>
		public const string unknown2 = "unknown2";

		public const string useHintDesc = "useHintDesc";

		public const string watchSmall = "watchSmall";

		public const string worldMapTitle = "worldMapTitle";

		public const string yes = "yes";
	}
}
