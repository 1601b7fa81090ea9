namespace TalraTix {
    public static class IListItem_ {
        /// <summary>
        /// An ix1 at or below ix0 means "to the end": with length 5, GetSpan(2) gives items 2 to 4
        /// and GetSpan(1, 3) gives items 1 and 2, as a copy.
        /// </summary>
        public static T[] GetSpan<T>(this T[] arr, int ix0 = 0, int ix1 = 0) => arr.AsSpan(ix0, (ix1<= ix0 ? arr.Length : ix1) - ix0).ToArray();
        public static void PrintList<T>(this IList<T> lst, string title = null) where T : IListItem {
            if (lst == null || lst.Count == 0) {
                AM.Notice("List " + title + " is empty!");
                return;
            }
            // Without a title, item 0 supplies the heading through TitleLabel and printing starts
            // at item 1.
            lst.PrintList(title ?? $"0: {lst[0]?.TitleLabel}", t => t?.ListLabel, title == null ? 1 : 0);
        }

        public static void PrintList<T>(this IList<T> lst, string Title, Func<T, string> getLabel, int ix0 = 0, int ix1=0) {
            var cnt = lst?.Count ?? 0;
            ix1 = ix1 <= ix0 ? cnt : ix1;
            // The count shown is the whole list, even when only a range is printed.
            AM.Notice($"{Title} {cnt} Items:"); 
            while (ix0 < ix1) {
                AM.Notice($"{ix0}: {getLabel(lst[ix0])}");
                ix0++;
            }
        }
    }
}
