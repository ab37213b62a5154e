/*
 * Compares decimal values read from a candidate, either the candidate itself or the end of a
 * dotted property path, and exposes its reference value as IComparable for callers without a typed
 * reference.
 */
using System;

namespace MultOptionDataFilter.Filtering
{
    public class NumericValueFilter : ValueFilter<decimal>, IValueFilter<IComparable>
    {
        public NumericValueFilter()
        {
        }

        public NumericValueFilter(string propertyPath)
            : base(propertyPath)
        {
        }

        public NumericValueFilter(string propertyPath, FilterType filterType)
            : base(propertyPath, filterType)
        {
        }

        public NumericValueFilter(string propertyPath, FilterType filterType, decimal referenceValue)
            : base(propertyPath, filterType, referenceValue)
        {

        }

        /// <summary>
        /// Convert.ToDecimal accepts an int, a double or a numeric string, so a boxed int 5 yields
        /// 5m, where an unboxing cast to decimal would fail.
        /// </summary>
        public override decimal GetPropertyValue(object candidate)
        {
            try
            {
                if (string.IsNullOrEmpty(PropertyPath))
                    return Convert.ToDecimal(candidate);

                string[] paths = PropertyPath.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                Type t = candidate.GetType();
                object value = candidate;

                for (int i = 0; i < paths.Length; i++)
                {
                    System.Reflection.PropertyInfo pi = t.GetProperty(paths[i]);
                    value = pi.GetValue(value, null);

                    t = pi.PropertyType;
                }

                return Convert.ToDecimal(value);
            }
            catch
            {

            }

            // Any failure, such as a null candidate, an unknown property name or a value that
            // cannot be converted, reads as 0, which an IsNull filter counts as a match.
            return new decimal(0);
        }

        #region IValueFilter<IComparable> Members

        IComparable IValueFilter<IComparable>.ReferenceValue
        {
            get { return ReferenceValue; }
            // Convert.ToDecimal turns a null reference into 0 and throws for values it cannot
            // convert.
            set { ReferenceValue = Convert.ToDecimal(value); }
        }

        #endregion
    }
}
