/*
 * Loads one JSON string table for the system language when the singleton is first created and
 * looks up strings by id.
 */
using System.Collections.Generic;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 按系统语言读取Resources/Config/Language下的文本
    /// </summary>
    public class LoadLanguage
    {
        private const string LanguagePath = "Config/Language/";

        private static readonly LoadLanguage _instance = new LoadLanguage();

        private readonly Dictionary<string, string> _stringDic;

        private LoadLanguage()
        {
            // The file name is the language name; for example, a ChineseTraditional system loads
            // Config/Language/Chinese, and an unsupported language loads the English file.
            var textAsset = Resources.Load<TextAsset>(LanguagePath + UtilHelper.GetStreamSystemLanguage(SystemLanguage.English));
            _stringDic = JsonHelper.Deserialize<Dictionary<string, string>>(textAsset.text);
            Resources.UnloadAsset(textAsset);
        }

        public static LoadLanguage Instance
        {
            get { return _instance; }
        }

        public string GetString(string id)
        {
            string value;
            // A missing id returns the id itself, so untranslated keys still show some text.
            return _stringDic.TryGetValue(id, out value) ? value : id;
        }
    }
}
