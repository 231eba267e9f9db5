// Stand-in for the Welririx framework: core types (results, conversion, server services).
using System;
using System.Linq;

namespace Welririx.Core
{
    /// <summary>Success, Message and Information are one value: a clean validation.</summary>
    public enum ResultSeverity
    {
        Success = 0,
        Message = 0,
        Information = 0,
        debug = 1,
        Error = 2
    }

    public class Result
    {
        public long Code { get; set; }
        public ResultSeverity Severity { get; set; }
        public string Message { get; set; }
        public bool IsNoDataFound { get; set; }
        public bool IsSuccess { get { return Severity == ResultSeverity.Success; } }

        public Result() { Message = ""; }

        public Result(long code, ResultSeverity severity, string message)
        {
            Code = code;
            Severity = severity;
            Message = message ?? "";
        }

        public static Result Success { get { return new Result(); } }

        public static Result NoDataFound { get { return new Result { IsNoDataFound = true }; } }

        /// <summary>Keeps the worse of the two and any no-data flag.</summary>
        public static Result operator +(Result a, Result b)
        {
            if (a == null) return b ?? new Result();
            if (b == null) return a;
            Result worse = b.Severity > a.Severity ? b : a;
            return new Result(worse.Code, worse.Severity, worse.Message) { IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound };
        }
    }

    public static class Converter
    {
        public static int CastToInt(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is int) return (int)value;
            int result;
            if (int.TryParse(value.ToString().Trim(), out result)) return result;
            decimal dec;
            return decimal.TryParse(value.ToString().Trim(), out dec) ? (int)dec : 0;
        }

        public static string CastToString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }
    }

    public static class ObjectExtensions
    {
        public static int CastToInt(this object value)
        {
            return Converter.CastToInt(value);
        }
    }

    public static class NullDefault
    {
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }

    public static class ServerApplication
    {
        public static DateTime GetDateToday()
        {
            return DateTime.Today;
        }

        /// <summary>Creates the class that implements T.</summary>
        public static T Resolve<T>()
        {
            return (T)Activator.CreateInstance(FindImplementation(typeof(T)));
        }

        public static Type FindImplementation(Type contract)
        {
            if (!contract.IsAbstract) return contract;
            Type found = AllTypes().FirstOrDefault(t => contract.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface);
            if (found == null) throw new InvalidOperationException("No class implements " + contract.FullName);
            return found;
        }

        public static Type FindType(string fullName)
        {
            return AllTypes().FirstOrDefault(t => t.FullName == fullName);
        }

        private static bool s_Loaded;

        /// <summary>Loads the Welririx assemblies of the application's bin folder once.</summary>
        private static void EnsureLoaded()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            string dir = AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory;
            foreach (string folder in dir.Split(System.IO.Path.PathSeparator))
            {
                if (!System.IO.Directory.Exists(folder)) continue;
                foreach (string file in System.IO.Directory.GetFiles(folder, "Welririx*.dll"))
                {
                    try { System.Reflection.Assembly.Load(System.IO.Path.GetFileNameWithoutExtension(file)); } catch (Exception) { }
                }
            }
        }

        public static Type[] AllTypes()
        {
            EnsureLoaded();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name.StartsWith("Welririx"))
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .ToArray();
        }
    }
}
