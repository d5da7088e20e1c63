/*
 * Loads localized strings once into the static kLangValues map, keyed by each string element's
 * name attribute. The resource is chosen from the device language read through JNI, with the plain
 * default resource as a fallback.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace syraNia.Lang
{
    public class kLangUtil
    {
        private static string STRING_RES_PATH = "strings-";
        private static string DEF_STRING_RES_PATH = "strings";
        public static Dictionary<String, String> kLangValues = new Dictionary<String, String>();

        public static void loadStringRes()
        {
            // Once the map is filled, later calls keep the first load, so a language change is not
            // picked up.
            if (kLangValues != null && kLangValues.Count > 0)
            {
                return;
            }

            kLangValues = new Dictionary<String, String>();

            // For language "de" this asks Resources for "strings-de".
            String RES_FILE_PATH = STRING_RES_PATH + GetLanguage();

            TextAsset textAsset = (TextAsset)Resources.Load(RES_FILE_PATH, typeof(TextAsset));

            if (textAsset == null)
            {
                RES_FILE_PATH = DEF_STRING_RES_PATH;
                textAsset = (TextAsset)Resources.Load(RES_FILE_PATH, typeof(TextAsset));
            }

            String stringRes = textAsset.text;

            XmlDocument xml = new XmlDocument();
            // With no resolver, the parser fetches no external DTDs or entities.
            xml.XmlResolver = null;

            xml.LoadXml(stringRes);

            XmlNodeList nodes = xml.GetElementsByTagName("string");
            for (int i = 0; i < nodes.Count; i++)
            {

                String key = nodes[i].Attributes["name"].Value;
                String value = nodes[i].InnerText;

                // Add throws on a repeated name, which ends the load partway.
                kLangValues.Add(key, value);
            }
        }

        public static string GetLanguage()
        {
            try
            {
                AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
                AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
                String lang = defaultLocale.Call<String>("getLanguage");
                return lang;
            }
            catch (Exception)
            {

                // Off Android or on a JNI failure, "strings-Error" is looked up, and if it is
                // absent the default file is used.
                return "Error";
            }
        }
    }
}
