// Part of the SQL Server stand-in: rewrites the T-SQL that src sends into SQLite, adds the
// SQL Server functions it uses (GETDATE, DATEDIFF, DATEPART, DATALENGTH, STDEV), and maps values
// to and from SQL Server's .NET types. Dates are kept as text 'yyyy-MM-dd HH:mm:ss'.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient {
    /// <summary>
    /// Translate rewrites each unquoted stretch of T-SQL for SQLite and normalises date-looking
    /// quoted literals, In and Out convert parameter and column values, and Register adds the
    /// functions below to SQLite.
    /// </summary>
    static class TSql {
        const string Canon = "yyyy-MM-dd HH:mm:ss";
        const RegexOptions I = RegexOptions.IgnoreCase;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Regex DateText = new Regex(@"^\s*\d{1,4}[/-]\d{1,2}[/-]\d{1,4}((\s+|T)\d{1,2}:\d\d(:\d\d(\.\d+)?)?(\s*[AP]M)?)?\s*$", I);
        static readonly Regex CanonText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$");

        internal static void Register() {
            foreach (var t in new[] { typeof(GetDate), typeof(DateDiff), typeof(DatePart), typeof(DataLength), typeof(StDev) })
                SqliteFunction.RegisterFunction(t);
        }

        internal static string Translate(string sql, SqlConnection c) {
            int top = -1;
            string s = Regex.Replace(sql, @"'(?:[^']|'')*'|[^']+", m => {
                string t = m.Value;
                if (t[0] == '\'') return "'" + Date(t.Substring(1, t.Length - 2)) + "'";
                t = Regex.Replace(t, @"\bwith\s*\(\s*nolock\s*\)", "", I);
                t = Regex.Replace(t, @"\bselect\s+top\s+(\d+)", x => { top = int.Parse(x.Groups[1].Value); return "select"; }, I);
                t = Regex.Replace(t, @"\[?(\w+)\]?\.\[?dbo\]?\.", x => c.Attach(x.Groups[1].Value), I);
                t = Regex.Replace(t, @"\[dbo\]\.|(?<!\w)dbo\.", "", I);
                t = Regex.Replace(t, @"\b(datediff|datepart)\s*\(\s*(\w+)\s*,", "$1('$2',", I);
                t = Regex.Replace(t, @"\bnvarchar\s*\(\s*max\s*\)", "text", I);
                t = Regex.Replace(t, @"\bcollate\s+\w+", "COLLATE NOCASE", I);
                t = Regex.Replace(t, @"\[?int\]?\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)", "integer primary key", I);
                t = Regex.Replace(t, @"\bon\s+\[primary\]", "", I);
                return Regex.Replace(t, @"\bsys\.databases\b", x => c.Databases(), I);
            });
            return top < 0 ? s : s.TrimEnd(' ', ';', '\r', '\n', '\t') + " limit " + top;
        }

        static string Date(string s) {
            DateTime d;
            return DateText.IsMatch(s) && DateTime.TryParse(s.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? d.ToString(Canon, Inv) : s;
        }

        internal static object In(object v) {
            if (v == null) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString(Canon, Inv);
            if (v is Enum) return Convert.ToInt32(v);
            return v is string ? Date((string)v) : v;
        }

        internal static object Out(SqliteDataReader r, int i) {
            object v = r.GetValue(i);
            string decl = r.GetDataTypeName(i);
            bool expr = string.IsNullOrEmpty(decl);
            if (v is long && (expr || decl.Equals("integer", StringComparison.OrdinalIgnoreCase)) && (long)v >= int.MinValue && (long)v <= int.MaxValue)
                return (int)(long)v;
            if (expr && v is string && CanonText.IsMatch((string)v)) return ToDate(v);
            return v;
        }

        static DateTime ToDate(object v) { return v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), Inv); }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction {
            public override object Invoke(object[] a) { return DateTime.Now.ToString(Canon, Inv); }
        }

        // SQL Server counts the minute boundaries crossed.
        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateDiff : SqliteFunction {
            public override object Invoke(object[] a) {
                if (a[1] is DBNull || a[2] is DBNull) return DBNull.Value;
                // Only minute units are accepted here, unlike SQL Server's DATEDIFF, which takes
                // every date part; any other unit throws NotSupportedException.
                if (!Regex.IsMatch(a[0].ToString(), "^(mi|n|minute)$", I)) throw new NotSupportedException("DATEDIFF unit " + a[0]);
                return ToDate(a[2]).Ticks / TimeSpan.TicksPerMinute - ToDate(a[1]).Ticks / TimeSpan.TicksPerMinute;
            }
        }

        // ww: weeks start on Sunday and week 1 holds January 1st (SET DATEFIRST 7).
        [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
        class DatePart : SqliteFunction {
            public override object Invoke(object[] a) {
                if (a[1] is DBNull) return DBNull.Value;
                DateTime d = ToDate(a[1]);
                // Only yy, mm and ww are handled; SQL Server's other date parts throw
                // NotSupportedException here.
                switch (a[0].ToString().ToLowerInvariant()) {
                    case "yy": return d.Year;
                    case "mm": return d.Month;
                    case "ww": return (d.DayOfYear - 1 + (int)new DateTime(d.Year, 1, 1).DayOfWeek) / 7 + 1;
                    default: throw new NotSupportedException("DATEPART unit " + a[0]);
                }
            }
        }

        [SqliteFunction(Name = "DATALENGTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        class DataLength : SqliteFunction {
            public override object Invoke(object[] a) {
                if (a[0] is DBNull) return DBNull.Value;
                // Every string counts two bytes per character, as nvarchar does in SQL Server,
                // whereas a varchar value there counts one byte per character.
                return a[0] is byte[] ? ((byte[])a[0]).Length : a[0].ToString().Length * 2;
            }
        }

        [SqliteFunction(Name = "STDEV", Arguments = 1, FuncType = FunctionType.Aggregate)]
        class StDev : SqliteFunction {
            public override void Step(object[] a, int stepNumber, ref object ctx) {
                var s = (double[])(ctx ?? (ctx = new double[3]));
                if (a[0] is DBNull) return;
                double x = Convert.ToDouble(a[0]);
                s[0]++; s[1] += x; s[2] += x * x;
            }
            public override object Final(object ctx) {
                var s = (double[])ctx;
                if (s == null || s[0] < 2) return DBNull.Value;
                return Math.Sqrt(Math.Max(0, (s[2] - s[1] * s[1] / s[0]) / (s[0] - 1)));
            }
        }
    }
}
