/*
 * Matches text read from a candidate against the reference text. Ordinal, case-sensitive Contains,
 * StarsWith and EndsWith are handled here, and the other filter types fall back to ValueFilter's
 * comparisons. An empty reference sends every type to a configurable result, and Contains can fall
 * back to requiring each word of the reference separately.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    /// <summary>
    /// Filters string values
    /// </summary>
    public class StringFilter : ValueFilter<string>, IValueFilter<IComparable>
    {
        public StringFilter()
        {
        }

        public StringFilter(string propertyPath)
            : base(propertyPath)
        {
        }

        /// <summary>
        /// Lets Contains accept a match of every space-separated word, in any order, when the whole
        /// phrase is absent.
        /// </summary>
        public bool SplitinWords { get; set; }

        public bool FilterResultWhenReferenceIsNull { get; set; }

        public StringFilter(string propertyPath, FilterType filterType)
            : base(propertyPath, filterType)
        {
            FilterType = filterType;
        }

        public StringFilter(string propertyPath, FilterType filterType, string referenceValue)
            : base(propertyPath, filterType, referenceValue)
        {
        }

        public StringFilter(string propertyPath, FilterType filterType, string referenceValue, bool filterResultWhenReferenceIsNull)
            : base(propertyPath, filterType, referenceValue)
        {
            FilterResultWhenReferenceIsNull = filterResultWhenReferenceIsNull;
        }

        protected override bool IsSatisfiedByInternal(string propertyValue)
        {
            // Runs before the type switch, so with null or empty text every type, IsNull included,
            // returns this flag.
            if (string.IsNullOrEmpty(ReferenceValue))
                return FilterResultWhenReferenceIsNull;

            switch (FilterType)
            {
                case FilterType.Contains:
                    // The ordinal comparison is case-sensitive: "Car" does not contain "car".
                    bool isContains = !string.IsNullOrEmpty(propertyValue) && propertyValue.IndexOf(ReferenceValue, StringComparison.Ordinal) != -1;

                    // Word fallback: for the reference "red car" and the value "car is red" the
                    // phrase is absent, but "red" and "car" both occur, so the result is true; the
                    // loop stops at the first missing word, which leaves false.
                    if (!isContains && SplitinWords && ReferenceValue.Contains(" "))
                    {
                        string[] words = ReferenceValue.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        // A single word after splitting, as from "red ", leaves the phrase result
                        // unchanged.
                        if (words.Length > 1)
                            foreach (string word in words)
                            {
                                isContains = !string.IsNullOrEmpty(propertyValue) && propertyValue.IndexOf(word, StringComparison.Ordinal) != -1;

                                if (!isContains)
                                    break;
                            }
                    }
                    return isContains;
                case FilterType.EndsWith:
                    return !string.IsNullOrEmpty(propertyValue) && !string.IsNullOrEmpty(ReferenceValue) && propertyValue.EndsWith(ReferenceValue, StringComparison.Ordinal);
                case FilterType.StarsWith:
                    return !string.IsNullOrEmpty(propertyValue) && !string.IsNullOrEmpty(ReferenceValue) && propertyValue.StartsWith(ReferenceValue, StringComparison.Ordinal);
            }
            // Equals, NotEquals, the ordering comparisons and IsNull use ValueFilter's logic,
            // where string.CompareTo follows the current culture.
            return base.IsSatisfiedByInternal(propertyValue);
        }

        #region IValueFilter<IComparable> Members

        public override string GetPropertyValue(object candidate)
        {
            try
            {
                // With no path the candidate itself is the text, and a non-string candidate gives
                // null rather than its ToString.
                if (string.IsNullOrEmpty(PropertyPath))
                    return candidate as string;

                string[] paths = PropertyPath.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                Type t = candidate.GetType();
                object value = candidate;

                for (int i = 0; i < paths.Length; i++)
                {
                    System.Reflection.PropertyInfo pi = t.GetProperty(paths[i]);
                    value = pi.GetValue(value, null);

                    t = pi.PropertyType;
                }

                // A null property and any lookup failure both read as empty text, which fails
                // Contains, StarsWith and EndsWith.
                return value == null ? string.Empty : value.ToString();
            }
            catch
            {

            }

            return string.Empty;
        }

        IComparable IValueFilter<IComparable>.ReferenceValue
        {
            get { return ReferenceValue; }
            // A value that is not a string, such as the number 5, becomes null rather than "5".
            set { ReferenceValue = value as string; }
        }

        #endregion
    }
}
