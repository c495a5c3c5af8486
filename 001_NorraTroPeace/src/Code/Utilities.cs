/*
 * Holds static helpers for the dynamic-settings layer. They check version gates against stored
 * settings strings, strip anchors from HTML with HtmlAgilityPack, split and highlight search
 * terms, and build user-agent and cache-key strings. Others cover themed colours, feature flags,
 * and reading the first hadith ids. The last group serialises tasbeeh records and turns Firebase
 * push payloads into a FirebaseResponse. Literal strings, keys and separators come from
 * StringTable accessors, and settings are read with GetSettings using Defaults values as
 * fallbacks. Almost every method catches its own exceptions, logs them with WriteLog where a
 * logger is called, and returns a fallback such as the input unchanged, an empty value or true.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using NorraTro.Peace.Data;
using VelraVan.Code;
using HtmlAgilityPack;
using NorraTro.Peace.Models;
using Data;
using Localization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using static VelraVan.Code.Utilities;
using static VelraVan.Code.ResourceLng;
using static VelraVan.Code.AppInfo;
using static NorraTro.Peace.Code.TranslateResourceManager;
using NorraTro.Peace.Code.Helpers;
using Plugin.FirebasePushNotification;

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        #region Dynamic Settings

        /// <summary>
        /// The setting is a '|'-separated list of "date,versionCode" entries. An entry applies when
        /// its version code equals AppVersionCode and today's UTC date is earlier than its date.
        /// For an applying entry, the first element of the result is whatever IsVersionBlocked
        /// returns. When no entry applies, or an entry cannot be parsed, the result is (true,
        /// strSettings).
        /// </summary>
        internal static (bool visible, string strSettings) GetVersionGateStatus()
        {
            string strSettings = string.Empty;
            try
            {
                strSettings = GetSettings(StringTable.GetVersionGateKey(), Defaults.VersionGateDefault);
                string[] arrAlertSettings = strSettings.Split('|');
                foreach (var item in arrAlertSettings)
                {
                    string[] arrAlertSetting = item.Split(',');
                    // Comparing dates only means an entry applies up to, but not including, the
                    // day given in its date field.
                    bool blnDateValid = DateTime.UtcNow.Date < ParseToDateTime(arrAlertSetting[0]).Date;
                    if (AppVersionCode == arrAlertSetting[1] && blnDateValid)
                    {
                        return IsVersionBlocked() ? (true, strSettings) : (false, strSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetVersionGateStatusName()));
            }
            return (true, strSettings);
        }

        /// <summary>
        /// Same parsing and return rules as GetVersionGateStatus, but it reads a different settings
        /// key and a different default value.
        /// </summary>
        internal static (bool visible, string strSettings) GetVersionGateStatusAlt()
        {
            string strSettings = string.Empty;

            try
            {
                strSettings = GetSettings(StringTable.GetVersionGateAltKey(), Defaults.VersionGateAltDefault);
                string[] arrAlertSettings = strSettings.Split('|');
                foreach (var item in arrAlertSettings)
                {
                    string[] arrAlertSetting = item.Split(',');
                    bool blnDateValid = DateTime.UtcNow.Date < ParseToDateTime(arrAlertSetting[0]).Date;
                    if (AppVersionCode == arrAlertSetting[1] && blnDateValid)
                    {
                        return IsVersionBlocked() ? (true, strSettings) : (false, strSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetVersionGateStatusAltName()));
            }
            return (true, strSettings);
        }

        /// <summary>
        /// Same entry format as the version gates, with the result inverted. An applying entry
        /// returns false, while no match, or a parse failure, returns true.
        /// </summary>
        internal static (bool visible, string strSettings) GetVersionBlockStatus()
        {
            string strSettings = string.Empty;
            try
            {
                strSettings = GetSettings(StringTable.GetVersionBlockKey(), Defaults.VersionBlockDefault);
                string[] arrAlertSettings = strSettings.Split('|');
                foreach (var item in arrAlertSettings)
                {
                    string[] arrAlertSetting = item.Split(',');
                    bool blnDateValid = DateTime.UtcNow.Date < ParseToDateTime(arrAlertSetting[0]).Date;
                    if (AppVersionCode == arrAlertSetting[1] && blnDateValid)
                    {
                        return (false, strSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetVersionBlockStatusName()));
            }
            return (true, strSettings);
        }

        /// <summary>
        /// Removes anchors whose href starts or ends with an entry of Defaults.BlockedTagsList and
        /// returns the remaining markup. When the feature switch is off, or an error occurs, the
        /// input comes back unchanged.
        /// </summary>
        internal static string RemoveBlockedHtmlTags(string url)
        {
            try
            {
                if (Defaults.RemoveBlockedTagsEnabled)
                {
                    return StripHtmlElements(url, Defaults.BlockedTagsList.Split(','), true);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetRemoveBlockedHtmlTagsName()));
            }
            return url;
        }

        /// <summary>
        /// Same anchor filter using Defaults.BlockedTextList, but it returns the document's inner
        /// text, so all markup is dropped when anything is processed.
        /// </summary>
        internal static string RemoveBlockedHtmlText(string url)
        {
            try
            {
                if (Defaults.RemoveBlockedTextEnabled)
                {
                    return StripHtmlElements(url, Defaults.BlockedTextList.Split(','), false);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetRemoveBlockedHtmlTextName()));
            }
            return url;
        }

        /// <summary>
        /// Null or empty input is returned as is. Otherwise HtmlAgilityPack parses the string and
        /// returns the concatenated text of all nodes, without decoding entities.
        /// </summary>
        internal static string HtmlToPlainText(string str)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    return str;
                }
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(str);
                return doc.DocumentNode.InnerText;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetHtmlToPlainTextName()));
            }
            return str;
        }

        /// <summary>
        /// Processes the nodes matched by the anchor XPath breadth-first with a queue. For each
        /// node, the matches of the same XPath evaluated on that node are also enqueued. A node
        /// whose href starts or ends with an entry of strRemovesArr, ignoring case, is removed, and
        /// its XPath matches are first moved in front of it in its parent. isRemoveHtml chooses
        /// between returning inner HTML and returning inner text.
        /// </summary>
        internal static string StripHtmlElements(string str, string[] strRemovesArr, bool isRemoveHtml)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    return str;
                }
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(str);
                // Filter anchors that match filterer array
                HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes(StringTable.GetAnchorXPath());
                // With no matching nodes, str is returned exactly as given, even in text mode, so
                // the caller gets the original markup rather than its text.
                if (nodes is null || !nodes.Any())
                {
                    return str;
                }

                Queue<HtmlNode> queue = new Queue<HtmlNode>(nodes);
                while (queue.Count > 0)
                {
                    HtmlNode currentNode = queue.Dequeue();
                    HtmlNode parent = currentNode.ParentNode;
                    HtmlNodeCollection childNodes = currentNode.SelectNodes(StringTable.GetAnchorXPath());
                    if (childNodes != null)
                    {
                        foreach (HtmlNode node in childNodes)
                        {
                            queue.Enqueue(node);
                        }
                    }
                    // An empty entry in strRemovesArr, such as the one a trailing comma in the
                    // list produces, makes StartsWith true for every href, so all anchors with an
                    // href are removed. Anchors without an href never match, because the
                    // null-propagated value compares unequal to true.
                    if (strRemovesArr.Any(x => currentNode.Attributes[DefaultUtility.HREF]?.Value?.ToLower()?.StartsWith(x.ToLower()) == true || currentNode.Attributes[DefaultUtility.HREF]?.Value?.ToLower()?.EndsWith(x.ToLower()) == true))
                    {
                        if (childNodes != null)
                        {
                            foreach (HtmlNode node in childNodes)
                            {
                                parent.InsertBefore(node, currentNode);
                            }
                        }
                        parent.RemoveChild(currentNode);
                    }
                }

                if (isRemoveHtml)
                {
                    return doc.DocumentNode.InnerHtml;
                }
                return doc.DocumentNode.InnerText;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetStripHtmlElementsName()));
            }
            return str;
        }


        /// <summary>
        /// Removes special characters and trims the text, lowercases it unless blnIgnoreCase is
        /// false, and splits on single spaces while dropping empty pieces. For example, "  Hello
        /// World " gives ["hello", "world"], assuming the cleanup keeps letters. Any failure gives
        /// an empty array.
        /// </summary>
        internal static string[] SplitSearchWords(string str, bool blnIgnoreCase = true)
        {
            try
            {
                str = RemoveSpecialCharactersAll(str, true);
                if (blnIgnoreCase)
                {
                    return str.Trim().ToLower().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                }
                return str.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetSplitSearchWordsName()));
            }
            return new string[] { };
        }

        /// <summary>
        /// Builds one block per entry of arrBody, opened by the paragraph marker for web output or
        /// the alternative opener otherwise, and closed by a common closing string. Each block
        /// holds one highlight span per search word, and each span contains both the body item and
        /// the word. Spans are separated by a line break in strict mode or a word separator
        /// otherwise. For example, 2 body items and 3 search words give 6 spans and 2 separators
        /// per block. An exception keeps whatever was built so far.
        /// </summary>
        internal static string BuildSearchMarkup(string[] arrBody, string searchedWords, bool blnWeb, bool isStrict)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string[] arrSearchedWords = SplitSearchWords(searchedWords);
                foreach (var item in arrBody)
                {
                    int i = 0;
                    if (blnWeb)
                    {
                        sb.Append(StringTable.GetParagraphOpen());
                    }
                    else
                    {
                        sb.Append(StringTable.StringAt1106());
                    }
                    foreach (var searchKeyword in arrSearchedWords)
                    {
                        i++;
                        sb.Append(StringTable.GetHighlightSpanOpen() + item + StringTable.GetHighlightSpanSeparator() + searchKeyword + StringTable.GetSpanClose());
                        // The counter i lets the separator go between spans only, never after the
                        // last one.
                        if (i != arrSearchedWords.Length)
                        {
                            if (isStrict)
                            {
                                sb.Append(StringTable.GetLineBreak());
                            }
                            else
                            {
                                sb.Append(StringTable.GetWordSeparator());

                            }

                        }
                    }
                    sb.Append(StringTable.GetString165());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetBuildSearchMarkupName()));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the FolderSeq of the bookmark found under the folder name duaId, or
        /// defaultFolderSeq when there is no bookmark or the lookup fails.
        /// </summary>
        internal static int GetBookmarkFolderSeq(string duaId, int defaultFolderSeq = 1)
        {
            int folderSequence = defaultFolderSeq;
            try
            {
                Bookmark boomark = DalUser.GetDbUser.GetBookmarkByFolderName(duaId);
                if (boomark != null)
                {
                    folderSequence = boomark.FolderSeq;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetBookmarkFolderSeqName()));
            }
            return folderSequence;
        }

        /// <summary>
        /// Substitutes stringNA into the {0} slot of str. If formatting throws, for instance
        /// because str references {1} or is null, the error is logged with str and str is returned
        /// unformatted.
        /// </summary>
        internal static string FormatResource(string str, string stringNA)
        {
            try
            {
                return string.Format(str, stringNA);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetFormatResourceName()), str ?? string.Empty);
            }
            return str;
        }

        /// <summary>
        /// Wraps each case-insensitive occurrence of every non-blank term in the highlight tags. In
        /// strict mode the whole space-delimited word containing the match is wrapped instead. When
        /// text is not supplied, it is taken from the label. The label is written only if at least
        /// one wrap happened, and a null label makes that write throw, which the empty catch drops.
        /// </summary>
        internal static void HighlightSearchTerms(Label label, string[] arrValue, bool isStrict = false, string text = null)
        {
            try
            {
                if (string.IsNullOrEmpty(text) && label != null && label.Text != null)
                {
                    text = label.Text;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    bool update = false;
                    // After each wrap, the next search starts this many characters past
                    // thirdIndex, so the text that was just inserted is not searched again.
                    int addLength = 14;
                    foreach (string item in arrValue)
                    {
                        if (item.Trim() == string.Empty)
                        {
                            continue;
                        }
                        // Each search compares lowercased copies of the text and the term, while
                        // the edits are applied to the original text.
                        int index = text.ToLower().IndexOf(item.ToLower());
                        int loop = 0;
                        int secondIndex = 0;
                        int thirdIndex = 0;
                        while (index != -1)
                        {
                            loop = loop + 1;
                            // At most 50 matches per term are processed, which caps the work on
                            // long or highly repetitive text.
                            if (loop > 50)
                            {
                                break;
                            }
                            // Strict mode expands the match to the surrounding word. In "say hello
                            // there", the term "ell" matches at index 5, the previous space is at
                            // 3 so secondIndex is 4, and the next space is at 9, so "hello"
                            // (characters 4 to 8) is wrapped.
                            if (isStrict)
                            {
                                secondIndex = text.ToLower().LastIndexOf(' ', index) + 1;
                                if (secondIndex < 0)
                                {
                                    secondIndex = 0;
                                }
                                thirdIndex = text.ToLower().IndexOf(' ', index);
                                if (thirdIndex < 0)
                                {
                                    thirdIndex = text.Length;
                                }
                                if (thirdIndex - secondIndex > -1)
                                {
                                    string replaceValue = text.Substring(secondIndex, (thirdIndex - secondIndex));
                                    text = text.Substring(0, secondIndex) + StringTable.GetHighlightTag() + replaceValue + StringTable.GetHighlightTagEnd() + text.Substring(secondIndex + replaceValue.Length);
                                    update = true;
                                }
                            }
                            else
                            {
                                // The inserted text is item itself, not the matched slice, so the
                                // highlighted occurrence takes on the casing of the search term.
                                text = text.Substring(0, index) + StringTable.GetHighlightTag() + item + StringTable.GetHighlightTagEnd() + text.Substring(index + item.Length);
                                thirdIndex = index + item.Length;
                                update = true;
                            }
                            // Once the text has no room left past the skip point, the loop for
                            // this term ends.
                            if (text.Length > thirdIndex + addLength)
                            {
                                index = text.ToLower().IndexOf(item.ToLower(), thirdIndex + addLength);
                            }
                            else
                            {
                                index = -1;
                            }
                        }

                    }
                    if (update)
                    {
                        label.Text = text;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// elementName is looked up first as a RowDefinition and then as a StackLayout. A name that
        /// matches neither leaves the cell unchanged.
        /// </summary>
        internal static void SetRowOrStackVisibility(ViewCell viewCell, string elementName, bool visible)
        {
            try
            {
                RowDefinition row = viewCell.FindByName(elementName) as RowDefinition;
                if (row is not null)
                {
                    if (visible)
                    {
                        row.Height = 0;
                    }
                    else
                    {
                        row.Height = GridLength.Auto;
                    }
                }
                else
                {
                    StackLayout stack = viewCell.FindByName(elementName) as StackLayout;
                    if (stack is not null)
                    {
                        stack.IsVisible = !visible;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetSetRowOrStackVisibilityName()));
            }

        }

        /// <summary>
        /// Parses both values with the invariant culture, converts each from bytes to megabytes by
        /// dividing by 1024 twice, and rounds the result to 2 decimals. For example, with 1048576
        /// and 524288, isSub true gives 1.50 and false gives 0.50. Unparsable input returns 0.
        /// </summary>
        internal static decimal ConvertBytesToMegabytes(string freeSpaceAndroid, string totalSpaceAndroid, bool isSub)
        {
            try
            {
                if (isSub)
                {
                    return Math.Round(decimal.Parse(freeSpaceAndroid, CultureInfo.InvariantCulture) / 1024 / 1024 + decimal.Parse(totalSpaceAndroid, CultureInfo.InvariantCulture) / 1024 / 1024, 2);
                }
                return Math.Round(decimal.Parse(freeSpaceAndroid, CultureInfo.InvariantCulture) / 1024 / 1024 - decimal.Parse(totalSpaceAndroid, CultureInfo.InvariantCulture) / 1024 / 1024, 2);
            }
            catch
            {
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Gives callers a non-null KeyValueDisplay by returning a fresh default instance when the
        /// argument is null.
        /// </summary>
        internal static KeyValueDisplay OrDefaultKeyValue(KeyValueDisplay keyValueDisplay)
        {
            try
            {
                if (keyValueDisplay != null)
                {
                    return keyValueDisplay;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetOrDefaultKeyValueName()));
            }
            return new();
        }

        internal static void PushPopupSafely(PopupPage popupPage)
        {
            try
            {
                if (popupPage != null)
                {
                    // The push is not awaited. The catch therefore only sees exceptions thrown
                    // before PushAsync returns its task, not failures of the animation or of the
                    // push itself.
                    PopupNavigation.Instance.PushAsync(popupPage, true);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetPushPopupSafelyName()));
            }
        }

        /// <summary>
        /// When the current language code equals StringTable.GetBackLanguageCode() lowercased, the
        /// "back" resource is returned. Every other language, and any failure, gets the "cancel"
        /// resource.
        /// </summary>
        internal static string GetLocalizedText()
        {
            try
            {
                if (GetLanguageCode() == StringTable.GetBackLanguageCode().ToLower())
                {
                    return GetResourceLng(StringTable.GetBackResourceKey(), StringTable.GetString18());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetLocalizedTextName()));
            }
            return GetResourceLng(StringTable.GetCancelResourceKey(), StringTable.GetString18());
        }

        /// <summary>
        /// strPermissionPages is a '|'-separated list. Empty entries are skipped, so a doubled or
        /// trailing '|' is harmless. For example, url "/Help/Page" with the list "/admin|/help"
        /// returns true because matching ignores case. A null url or list throws, and the exception
        /// is logged as false.
        /// </summary>
        internal static bool StartsWithAnyPrefix(string url, string strPermissionPages)
        {

            try
            {
                string[] strPermissionPagesArr = strPermissionPages.Split('|');
                foreach (string item in strPermissionPagesArr)
                {
                    if (!string.IsNullOrEmpty(item) && url.ToLower().StartsWith(item.ToLower()))
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetStartsWithAnyPrefixName()));
            }
            return false;
        }

        /// <summary>
        /// Suffix counterpart of StartsWithAnyPrefix, with the same splitting, empty-entry
        /// skipping, case-insensitive matching and false result on error.
        /// </summary>
        internal static bool EndsWithAnySuffix(string url, string strPermissionPages)
        {

            try
            {
                string[] strPermissionPagesArr = strPermissionPages.Split('|');
                foreach (string item in strPermissionPagesArr)
                {
                    if (!string.IsNullOrEmpty(item) && url.ToLower().EndsWith(item.ToLower()))
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetEndsWithAnySuffixName()));
            }
            return false;
        }

        /// <summary>
        /// Concatenates a prefix, AppVersionCode, a separator, IdFier, a mode label, a language
        /// separator and the current language. paid chooses between the long and short prefix, and
        /// the dark theme switches to the alternate mode label. Any failure returns an empty
        /// string.
        /// </summary>
        internal static string BuildUserAgent(bool paid)
        {
            try
            {
                string strPaid = StringTable.GetModeLabel();
                if (IsDarkThemeActive(false))
                {
                    strPaid = StringTable.GetModeLabelAlt();
                }
                if (paid)
                {
                    return StringTable.GetUserAgentPrefix() + AppVersionCode + StringTable.GetUserAgentSeparator() + IdFier + strPaid + StringTable.GetUserAgentLanguageSeparator() + GetLanguage();
                }
                return StringTable.GetUserAgentPrefixShort() + AppVersionCode + StringTable.GetUserAgentSeparator() + IdFier + strPaid + StringTable.GetUserAgentLanguageSeparator() + GetLanguage();
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds three segments, each made of a symbol, a part label and the lowercase "true" or
        /// "false" of the primary, secondary or tertiary flag. forFeedback only changes the symbol.
        /// A failure keeps the initial value or the segments built so far.
        /// </summary>
        internal static string BuildCacheKey(bool forFeedback)
        {
            string strPurchase = StringTable.GetString18();
            try
            {
                string symbol = StringTable.GetString160();
                if (forFeedback)
                {
                    symbol = StringTable.GetString148();
                }
                strPurchase = symbol + StringTable.GetCacheKeyFirstPart() + IsPrimaryFlagEnabled().ToString().ToLower();
                strPurchase = strPurchase + symbol + StringTable.GetCacheKeySecondPart() + IsSecondaryFlagEnabled().ToString().ToLower();
                strPurchase = strPurchase + symbol + StringTable.GetCacheKeyThirdPart() + IsTertiaryFlagEnabled().ToString().ToLower();
            }
            catch
            {
            }
            return strPurchase;
        }

        /// <summary>
        /// The first element holds a notification title taken from Defaults, and the second a body
        /// taken from StringTable. Each has the paid user-agent string appended.
        /// </summary>
        internal static (string fr, string en) GetNotificationTitleAndBody()
        {
            string fr = string.Empty;
            string en = string.Empty;
            try
            {
                fr = Defaults.NotificationTitle + BuildUserAgent(true);
                en = StringTable.GetNotificationBody() + BuildUserAgent(true);
                // Dark theme first replaces the base pair. The language branches below then
                // override it for English and French, while other languages keep the base or dark
                // pair.
                if (IsDarkThemeActive(false))
                {
                    fr = Defaults.NotificationTitleDark + BuildUserAgent(true);
                    en = StringTable.GetNotificationBodyDark() + BuildUserAgent(true);
                }
                if (IsEn() && IsDarkThemeActive(false))
                {
                    fr = Defaults.NotificationTitleEnDark + BuildUserAgent(true);
                    en = StringTable.GetNotificationBodyEnDark() + BuildUserAgent(true);
                }
                else if (IsEn())
                {
                    fr = Defaults.NotificationTitleEn + BuildUserAgent(true);
                    en = StringTable.GetNotificationBodyEn() + BuildUserAgent(true);
                }
                else if (IsFr() && IsDarkThemeActive(false))
                {
                    fr = Defaults.NotificationTitleFrDark + BuildUserAgent(true);
                    en = StringTable.GetNotificationBodyFrDark() + BuildUserAgent(true);
                }
                else if (IsFr())
                {
                    fr = Defaults.NotificationTitleFr + BuildUserAgent(true);
                    en = StringTable.GetNotificationBodyFr() + BuildUserAgent(true);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetNotificationTitleAndBodyName()));
            }
            return (fr, en);
        }

        /// <summary>
        /// Reads the light or dark hex string from settings, depending on the active theme, with a
        /// Defaults fallback for each. An invalid hex string, or any other failure, returns null
        /// rather than a colour.
        /// </summary>
        internal static Color? GetPrimaryColorSetting()
        {
            try
            {
                string strColor = GetSettings(StringTable.GetPrimaryColorKey(), Defaults.PrimaryColorLight);
                if (IsDarkThemeActive(false))
                {
                    strColor = GetSettings(StringTable.GetPrimaryColorKeyDark(), Defaults.PrimaryColorDark);
                }
                return Color.FromHex(strColor);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetPrimaryColorSettingName()));
            }
            return default;
        }

        internal static Color? GetSecondaryColorSetting()
        {
            try
            {
                string strColor = GetSettings(StringTable.GetSecondaryColorKey(), Defaults.SecondaryColorLight);
                if (IsDarkThemeActive(false))
                {
                    strColor = GetSettings(StringTable.GetSecondaryColorKeyDark(), Defaults.SecondaryColorDark);
                }
                return Color.FromHex(strColor);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetSecondaryColorSettingName()));
            }
            return default;
        }

        /// <summary>
        /// Nothing happens when color is null or view is null.
        /// </summary>
        internal static void ApplyBackgroundColor(View view, Color? color, bool setColor = false, bool lightColor = false)
        {
            try
            {
                if (color.HasValue && setColor && view is not null && lightColor)
                {
                    // With setColor and lightColor both set, the darkened colour is always
                    // applied, even if the view already has it.
                    view.BackgroundColor = DarkenColor(color.Value, 0.95f);
                }
                else if (color.HasValue && setColor && view is not null && view.BackgroundColor != color)
                {
                    // The check compares the view's colour against the undarkened value, while the
                    // darkened colour is derived from color rather than from the view's current
                    // colour, so repeated calls give the same result.
                    view.BackgroundColor = DarkenColor(color.Value, 0.95f);
                }
                else if (color.HasValue && view is not null && view.BackgroundColor != color)
                {
                    // Without setColor the colour is applied as is, and only when it differs from
                    // the view's current colour.
                    view.BackgroundColor = color.Value;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetApplyBackgroundColorName()));
            }
        }

        /// <summary>
        /// Fills the Cancel and AllowPermission texts from resources, but only once Instance
        /// exists.
        /// </summary>
        internal static void LoadPermissionTexts()
        {
            try
            {
                if (Instance is not null)
                {
                    Cancel = GetResourceLng(StringTable.GetString66(), StringTable.GetString18());
                    AllowPermission = GetResourceLng(StringTable.GetAllowPermissionKey(), StringTable.GetString18());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetLoadPermissionTextsName()));
            }
        }

        #endregion

        /// <summary>
        /// Each flag reports its value only when its master switch is on, so a switched-off flag
        /// reads false whatever its stored value.
        /// </summary>
        internal static bool IsPrimaryFlagEnabled()
        {
            if (!Defaults.PrimaryFlagSwitch)
            {
                return false;
            }
            return Defaults.PrimaryFlagValue;
        }

        internal static bool IsSecondaryFlagEnabled()
        {
            if (!Defaults.SecondaryFlagSwitch)
            {
                return false;
            }
            return Defaults.SecondaryFlagValue;
        }

        internal static bool IsTertiaryFlagEnabled()
        {
            if (!Defaults.TertiaryFlagSwitch)
            {
                return false;
            }
            return Defaults.TertiaryFlagValue;
        }

        internal static bool IsQuaternaryFlagEnabled()
        {
            if (!Defaults.QuaternaryFlagSwitch)
            {
                return false;
            }
            return Defaults.QuaternaryFlagValue;
        }

        internal static bool IsQuinaryFlagEnabled()
        {
            if (!Defaults.QuinaryFlagSwitch)
            {
                return false;
            }
            return Defaults.QuinaryFlagValue;
        }

        #region Hadiths

        /// <summary>
        /// Each element starts as the GetString64 fallback and is replaced by the id of the first
        /// hadith from, in turn, the main database, the extra database in order, and the extra
        /// database unordered. A single try covers all three reads, so a failure in one read leaves
        /// that element and every later one at the fallback.
        /// </summary>
        internal static (string lifestyleFinal, string lifestyleQ1, string lifestyleQ2) GetLastHadithIds()
        {
            (string lifestyleFinal, string lifestyleQ1, string lifestyleQ2) = (StringTable.GetString64(), StringTable.GetString64(), StringTable.GetString64());
            try
            {
                List<Hadiths> lifestyleFinalList = MainHadithDatabase.GetInstance().GetAllHadiths();
                if (lifestyleFinalList is not null && lifestyleFinalList.Count > 0)
                {
                    lifestyleFinal = lifestyleFinalList[0].HadithId.ToString();
                }
                lifestyleFinalList = null;
                lifestyleFinalList = ExtraHadithDatabase.GetInstance().GetAllHadiths();
                if (lifestyleFinalList is not null && lifestyleFinalList.Count > 0)
                {
                    lifestyleQ1 = lifestyleFinalList[0].HadithId.ToString();
                }
                lifestyleFinalList = null;
                lifestyleFinalList = ExtraHadithDatabase.GetInstance().GetAllHadithsUnordered();
                if (lifestyleFinalList is not null && lifestyleFinalList.Count > 0)
                {
                    lifestyleQ2 = lifestyleFinalList[0].HadithId.ToString();
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetLastHadithIdsName()));
            }
            return (lifestyleFinal, lifestyleQ1, lifestyleQ2);
        }


        #endregion

        #region Tasbeeh

        /// <summary>
        /// Concatenates labelled fields in a fixed order. A null Text or Description becomes an
        /// empty string, and the dates use the current culture's ToString format. A null tasbeeh,
        /// or any failure, yields an empty string.
        /// </summary>
        internal static string SerializeTasbeeh(Tasbeeh tasbeeh)
        {
            try
            {
                if (tasbeeh != null)
                {
                    return StringTable.GetTasbeehIdLabel() + tasbeeh.Id.ToString() + StringTable.GetTasbeehIsSystemLabel() + tasbeeh.IsSystem.ToString() + StringTable.GetTasbeehIsFavouriteLabel() + tasbeeh.IsFavourite.ToString() + StringTable.GetTasbeehCountsTotalLabel() + tasbeeh.CountsTotal.ToString() + StringTable.GetTasbeehCountsTargetLabel() + tasbeeh.CountsTarget.ToString() + StringTable.GetTasbeehCountsCurrentLabel() + tasbeeh.CountsCurrent.ToString() + StringTable.GetTasbeehSortOrderLabel() + tasbeeh.SortOrder.ToString() + StringTable.GetTasbeehSpeedLabel() + tasbeeh.Speed.ToString() + StringTable.GetTasbeehIncrementLabel() + tasbeeh.Increment.ToString() + StringTable.GetTasbeehTextIsRtlLabel() + tasbeeh.TextIsRTL.ToString() + StringTable.GetTasbeehDescriptionIsRtlLabel() + tasbeeh.DescriptionIsRTL.ToString() + StringTable.GetTasbeehCreatedOnUtcLabel() + tasbeeh.CreatedOnUtc.ToString() + StringTable.GetTasbeehModifiedOnUtcLabel() + tasbeeh.ModifiedOnUtc.ToString() + StringTable.GetTasbeehTextLabel() + (tasbeeh.Text ?? string.Empty) + StringTable.GetString94() + (tasbeeh.Description ?? string.Empty) + StringTable.GetString94();
                }
            }
            catch
            {

            }
            return string.Empty;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Arabic gets the Arabic warning text. Every other language, and any failure, gets the
        /// default text.
        /// </summary>
        public static string GetNotificationMsg()
        {
            try
            {
                return IsAr() ? Defaults.WarningMessageAr : Defaults.WarningMessage;
            }
            catch
            {
            }
            return Defaults.WarningMessage;
        }

        public static string GetNotificationMsgPrayer()
        {
            try
            {
                return IsAr() ? Defaults.PrayerMessageAr : Defaults.PrayerMessage;
            }
            catch
            {
            }
            return Defaults.PrayerMessage;
        }

        /// <summary>
        /// Every data pair is written to Data after the source line. Title, body, timestamp and
        /// sender are also mapped into their fields, with a later pair overwriting an earlier one
        /// for the same field. A null key is compared as the GetString18 value. A conversion
        /// failure stops the loop, but Data still receives everything gathered up to that point.
        /// </summary>
        public static FirebaseResponse GetFirebaseNotification(string source, FirebasePushNotificationDataEventArgs e)
        {
            FirebaseResponse firebaseResponse = new FirebaseResponse();
            StringBuilder stringReceived = new StringBuilder();
            try
            {
                stringReceived.Append(source + StringTable.GetString110() + Environment.NewLine);
                foreach (var item in e.Data)
                {
                    stringReceived.Append(string.Format(StringTable.GetNotificationDataFormat(), item.Key, item.Value));
                    stringReceived.Append(StringTable.GetString110() + Environment.NewLine);
                    if ((item.Key ?? StringTable.GetString18()) == StringTable.GetTitleKey())
                    {
                        firebaseResponse.Title = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetBodyKey())
                    {
                        firebaseResponse.Body = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetTimestampKey())
                    {
                        firebaseResponse.Timestamp = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetUnixTimestampKey())
                    {
                        firebaseResponse.Timestamp = ConvertFromUnixTimestamp(Convert.ToDouble(string.Format(StringTable.GetValueFormat(), item.Value)));
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetFromKey())
                    {
                        firebaseResponse.From = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                }
            }
            catch
            {
            }
            firebaseResponse.Data = stringReceived.ToString();
            return firebaseResponse;
        }

        /// <summary>
        /// Same parsing as the data overload, with the identifier and type added to Data. It also
        /// fills Dic with app and device details and with the parsed sender and title.
        /// </summary>
        public static FirebaseResponse GetFirebaseNotification(string source, FirebasePushNotificationResponseEventArgs e)
        {
            FirebaseResponse firebaseResponse = new FirebaseResponse();
            StringBuilder stringReceived = new StringBuilder();
            try
            {
                stringReceived.Append(source + StringTable.GetString110() + Environment.NewLine);
                stringReceived.Append(StringTable.GetIdentifierLabel() + e.Identifier);
                stringReceived.Append(StringTable.GetTypeLabel() + e.Type.ToString());
                foreach (var item in e.Data)
                {
                    stringReceived.Append(string.Format(StringTable.GetNotificationDataFormat(), item.Key, item.Value));
                    stringReceived.Append(StringTable.GetString110() + Environment.NewLine);
                    if ((item.Key ?? StringTable.GetString18()) == StringTable.GetTitleKey())
                    {
                        firebaseResponse.Title = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetBodyKey())
                    {
                        firebaseResponse.Body = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetTimestampKey())
                    {
                        firebaseResponse.Timestamp = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetUnixTimestampKey())
                    {
                        firebaseResponse.Timestamp = ConvertFromUnixTimestamp(Convert.ToDouble(string.Format(StringTable.GetValueFormat(), item.Value)));
                    }
                    else if ((item.Key ?? StringTable.GetString18()) == StringTable.GetFromKey())
                    {
                        firebaseResponse.From = string.Format(StringTable.GetValueFormat(), item.Value);
                    }
                }
            }
            catch
            {
            }
            // Dic is built in its own try, so a failure while parsing the payload does not stop it
            // from being created. The From and Title values it receives are whatever the parsing
            // reached before any failure.
            try
            {
                firebaseResponse.Dic = new ConcurrentDictionary<string, string>();
                firebaseResponse.Dic.TryAdd(StringTable.GetString208(), AppVersionCode);
                firebaseResponse.Dic.TryAdd(StringTable.GetString209(), IdFier);
                firebaseResponse.Dic.TryAdd(StringTable.GetString210(), TimeInfo.TimeZoneDisplayName);
                firebaseResponse.Dic.TryAdd(StringTable.GetString211(), GetUserAgent());
                firebaseResponse.Dic.TryAdd(StringTable.GetFromDicKey(), firebaseResponse.From);
                firebaseResponse.Dic.TryAdd(StringTable.GetTitleDicKey(), firebaseResponse.Title);
            }
            catch
            {

            }
            firebaseResponse.Data = stringReceived.ToString();
            return firebaseResponse;
        }

        /// <summary>
        /// Overload without parameters, using the same shared analytics service field. ??= resolves
        /// the service only while the field is still null.
        /// </summary>
        public static void LogEvent(string eventId)
        {
            try
            {
                analyticsService ??= Xamarin.Forms.DependencyService.Get<IFirebaseAnalyticsService>();

                analyticsService?.LogEvent(eventId);
            }
            catch
            {
            }
        }

        #endregion
    }
}
