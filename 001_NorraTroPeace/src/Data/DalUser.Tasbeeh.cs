using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.Data
{
    public partial class DalUser
    {
        // Saves the tasbeeh edited in the popup (texts, switches and the counts as typed) and gives the tasbeeh list back.
        public Task<List<Tasbeeh>> SaveTasbeeh(int id, string text, string description, int isFavourite, int textIsRtl, int descriptionIsRtl,
            string target, string current, string total, string increment)
        {
            return Task.Run(() =>
            {
                Tasbeeh item = GetTasbeehById(id);
                if (item != null)
                {
                    Fill(item, text, description, isFavourite, textIsRtl, descriptionIsRtl, target, current, total, increment);
                    UpdateTasbeeh(item);
                }
                return GetTasbeehSequence();
            });
        }

        // Adds a new tasbeeh at the end of the list; gives its id.
        public Task<int> InsertTasbeeh(string text, string description, int isFavourite, int textIsRtl, int descriptionIsRtl,
            string target, string current, string total, string increment)
        {
            return Task.Run(() =>
            {
                var item = new Tasbeeh();
                Fill(item, text, description, isFavourite, textIsRtl, descriptionIsRtl, target, current, total, increment);
                List<Tasbeeh> last = GetMaxSortOrderTasbeeh();
                item.SortOrder = last.Count > 0 ? last[0].SortOrder + 1 : 1;
                InsertTasbeeh(item);
                return item.Id;
            });
        }

        private static void Fill(Tasbeeh item, string text, string description, int isFavourite, int textIsRtl, int descriptionIsRtl,
            string target, string current, string total, string increment)
        {
            item.Text = text;
            item.Description = description;
            item.IsFavourite = isFavourite;
            item.TextIsRTL = textIsRtl;
            item.DescriptionIsRTL = descriptionIsRtl;
            if (long.TryParse(target, out long t))
                item.CountsTarget = t;
            if (long.TryParse(current, out long c))
                item.CountsCurrent = c;
            if (long.TryParse(total, out long n))
                item.CountsTotal = n;
            if (int.TryParse(increment, out int i) && i > 0)
                item.Increment = i;
            item.ModifiedOnUtc = DateTime.UtcNow.Ticks;
        }
    }
}

namespace NorraTro.Peace
{
    public static class TranslationExtensions
    {
        // The phrase in the app's language (the phrase itself when it has no translation).
        public static string ReturnTranslatedPhrase(this string phrase)
        {
            return NorraTro.Peace.Code.Utilities.GetResourceLng(phrase);
        }
    }
}
