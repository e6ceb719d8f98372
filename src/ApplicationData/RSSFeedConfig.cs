using System;
using System.Collections.Specialized;

namespace Renlenor.ApplicationData
{
    /// <summary>
    /// The news feeds a national office sets for its users (RSSFeed.xml): the default feed and the
    /// bulletin feeds.
    /// </summary>
    public class RSSFeedConfig
    {
        #region members

        public string DefaultRSSFeed;
        public StringCollection RSSBulletinFeeds;

        #endregion

        /// <summary>Reads RSSFeed.xml; null when the file is missing or can't be read.</summary>
        public static RSSFeedConfig DeSerialize(string file)
        {
            return (RSSFeedConfig)Renlenor.Packaging.XMLOperations.FromXmlFile(file, typeof(RSSFeedConfig));
        }
    }

    /// <summary>Looks up a form's user-facing texts by key.</summary>
    public static class TranslationHandler
    {
        public static string TranslateString(Type formType, string key)
        {
            return Renlenor.Packaging.Translator.TranslateString(key);
        }
    }
}
