// Stands in for I2 Localization's LocalizationManager and LanguageSourceData: translations are read
// from the localisation table src/Resources/I2Languages.json (Resources.Load "I2Languages"),
//   {"languages":["Korean","English","Japanese"],"terms":{"TermName":["ko text","en text","ja text"]}}
// in the system language when the table has it, else in the table's first language.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSourceData
    {
        public List<string> languages = new List<string>();
        public Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
    }

    public static class LocalizationManager
    {
        static LanguageSourceData source;

        static LanguageSourceData Source
        {
            get
            {
                if (source == null)
                {
                    TextAsset _table = Resources.Load<TextAsset>("I2Languages");
                    source = _table != null
                        ? JsonConvert.DeserializeObject<LanguageSourceData>(_table.text)
                        : new LanguageSourceData();
                }
                return source;
            }
        }

        /// <summary>
        /// The term's text in overrideLanguage, or else in the system language; a term missing
        /// from the table comes back as the term itself, never null.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreRTLnumbers,
                                            bool applyParameters, GameObject localParametersRoot, string overrideLanguage)
        {
            int _index = Source.languages.IndexOf(overrideLanguage ?? Application.systemLanguage.ToString());
            string[] _texts;
            if (!Source.terms.TryGetValue(Term, out _texts))
                return Term;
            return _texts[Math.Max(_index, 0)] ?? string.Empty;
        }
    }
}
