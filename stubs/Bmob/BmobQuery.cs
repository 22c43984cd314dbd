// Stand-in for cn.bmob.io.BmobQuery of the Bmob SDK, which no registry serves. Written from the
// program's calls. A query is applied to a table's rows in the local store: every Where* condition
// must hold; rows are ordered by each OrderByDescending column in the order given (the first is the
// main key, later ones break ties); then Skip and Limit are applied (no Limit: all rows). As on the
// backend, a missing (or null) field fails every condition except WhereNotEqualTo and WhereNotExists.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace cn.bmob.io
{
    public class BmobQuery
    {
        private readonly List<Func<JObject, bool>> conditions = new List<Func<JObject, bool>>();
        private readonly List<string> orderColumns = new List<string>();
        private int skip;
        private int? limit;

        public BmobQuery Limit(int limit)
        {
            this.limit = limit;
            return this;
        }

        public BmobQuery Skip(int skip)
        {
            this.skip = skip;
            return this;
        }

        public BmobQuery OrderByDescending(string column)
        {
            if (!orderColumns.Contains(column))
            {
                orderColumns.Add(column);
            }
            return this;
        }

        public BmobQuery WhereEqualTo(string column, object value)
        {
            conditions.Add(row => Field(row, column) != null && JToken.DeepEquals(Field(row, column), ToToken(value)));
            return this;
        }

        public BmobQuery WhereNotEqualTo(string column, object value)
        {
            conditions.Add(row => Field(row, column) == null || !JToken.DeepEquals(Field(row, column), ToToken(value)));
            return this;
        }

        public BmobQuery WhereGreaterThan(string column, object value)
        {
            conditions.Add(row => Compare(Field(row, column), value) > 0);
            return this;
        }

        public BmobQuery WhereGreaterThanOrEqualTo(string column, object value)
        {
            conditions.Add(row => Compare(Field(row, column), value) >= 0);
            return this;
        }

        public BmobQuery WhereLessThan(string column, object value)
        {
            conditions.Add(row => Compare(Field(row, column), value) < 0);
            return this;
        }

        /// <summary>
        /// The field is a string the regular expression matches somewhere in.
        /// </summary>
        public BmobQuery WhereMatches(string column, string regex)
        {
            conditions.Add(row => Field(row, column)?.Type == JTokenType.String && Regex.IsMatch((string)Field(row, column), regex));
            return this;
        }

        public BmobQuery WhereNotExists(string column)
        {
            conditions.Add(row => Field(row, column) == null);
            return this;
        }

        internal IEnumerable<JObject> Apply(IEnumerable<JObject> rows)
        {
            rows = rows.Where(row => conditions.All(condition => condition(row)));
            if (orderColumns.Count > 0)
            {
                var ordered = rows.OrderByDescending(row => Field(row, orderColumns[0]), ValueComparer.Instance);
                foreach (string column in orderColumns.Skip(1))
                {
                    ordered = ordered.ThenByDescending(row => Field(row, column), ValueComparer.Instance);
                }
                rows = ordered;
            }
            rows = rows.Skip(skip);
            return limit.HasValue ? rows.Take(limit.Value) : rows;
        }

        /// <summary>
        /// The row's value of the column, or null when it is missing or null.
        /// </summary>
        private static JToken Field(JObject row, string column)
        {
            var token = row[column];
            return token == null || token.Type == JTokenType.Null ? null : token;
        }

        private static JToken ToToken(object value)
        {
            return value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        /// <summary>
        /// Numbers compare as numbers, anything else as text; a missing field compares as null,
        /// which no comparison condition accepts.
        /// </summary>
        private static int? Compare(JToken field, object value)
        {
            if (field == null || value == null)
            {
                return null;
            }
            return ValueComparer.Instance.Compare(field, ToToken(value));
        }

        private class ValueComparer : IComparer<JToken>
        {
            internal static readonly ValueComparer Instance = new ValueComparer();

            /// <summary>
            /// Orders missing values first (so last when descending), then numbers by value, then
            /// the rest by their text.
            /// </summary>
            public int Compare(JToken x, JToken y)
            {
                if (x == null || y == null)
                {
                    return (x == null ? 0 : 1) - (y == null ? 0 : 1);
                }
                bool xNumber = x.Type == JTokenType.Integer || x.Type == JTokenType.Float;
                bool yNumber = y.Type == JTokenType.Integer || y.Type == JTokenType.Float;
                if (xNumber && yNumber)
                {
                    return ((double)x).CompareTo((double)y);
                }
                return string.CompareOrdinal(x.ToString(), y.ToString());
            }
        }
    }
}
