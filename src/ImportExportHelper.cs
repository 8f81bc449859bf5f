using System;
using System.Globalization;

namespace CyraRo
{
    /// <summary>
    /// Helper class to convert between XML and .NET
    /// </summary>
    public class ImportExportHelper
    {
        /// <summary>
        /// Convert DateTime to  a string
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>String representing DateTime as Long</returns>
        public static string FormatDateTime(DateTime value)
        {
            // Numeric binary form, culture invariant. Example: a DateTimeKind.Unspecified value
            // gives the plain tick count as text.
            return value.ToBinary().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert Guid to a string
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>String representing Guid</returns>
        public static string FormatGuid(Guid value)
        {
            // "N" format is 32 hex digits without hyphens.
            return value.ToString("N");
        }

        /// <summary>
        /// Convert Bool to a string
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>String representing bool</returns>
        public static string FormatBoolean(bool value)
        {
            if (value)
            {
                return "True";
            }
            return "False";
        }

        /// <summary>
        /// Convert int to a string
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>String representing int</returns>
        public static string FormatInt(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert a string to boolean
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="err">Error flag</param>
        /// <returns>Value</returns>
        public static bool ConvertToBool(string value, ref bool err)
        {
            // Any text other than "true" in any case and with surrounding spaces gives false
            // without setting err; null throws.
            err = false;
            if (value.Trim().ToLower() == "true")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert a string to guid
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="err">Error flag</param>
        /// <returns>Value</returns>
        public static Guid ConvertToGuid(string value, ref bool err)
        {
            Guid rval;

            err = false;
            // TryParse accepts the usual Guid formats, including the "N" form that FormatGuid
            // writes.
            if(!Guid.TryParse(value, out rval))
            {
                err = true;
                return Guid.Empty;
            }
            return rval;
        }

        /// <summary>
        /// Convert a string to int
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="err">Error flag</param>
        /// <returns>Value</returns>
        public static int ConvertToInt(string value, ref bool err)
        {
            int rval = 0;

            err = false;
            // Uses the current culture; a null or bad value gives 0 with err set.
            if(!Int32.TryParse(value, out rval))
            {
                err = true;
                return 0;
            }
            return rval;
        }

        /// <summary>
        /// Convert a string to DateTime
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="err">Error flag</param>
        /// <returns>Value</returns>
        public static DateTime ConverToDateTime(string value, ref bool err)
        {
            long rval = 0;

            err = false;
            // Non-numeric or null text gives 1 January 2000 and sets err.
            if(!Int64.TryParse(value, out rval))
            {
                err = true;
                return new DateTime(2000, 1, 1);
            }
            return DateTime.FromBinary(rval);
        }

    }
}
