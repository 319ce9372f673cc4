/*
 * Maps a country, given as a name or a two-letter code, to the codes and folder names the
 * installation uses. Each Country* predicate accepts both the code and the spelled-out name
 * through LibString.S1IsEqualToS2. The three mappers test Ecuador, Peru and Colombia in that
 * order. CountryAccordingSettings trims its input and falls back to Venezuela. The two folder
 * mappers use the text as given, and return an empty string when nothing matches.
 */
using System;
using System.Windows.Forms;

namespace TelneVan.Base
{
    public class LibInstallCountry
    {
        /// <summary>
        /// Each country keeps a name and a code; Peru has two names, with and without the accent,
        /// so "Perú" and "Peru" both match.
        /// </summary>
        static string _Venezuela = "Venezuela";
        static string _Ve = "VE";
        static string _Ecuador = "Ecuador";
        static string _Ec = "EC";
        static string _PerU = "Perú";
        static string _Peru = "Peru";
        static string _Pe = "PE";
        static string _Colombia = "Colombia";
        static string _Co = "CO";

        /// <summary>
        /// Any value that matches none of the other three countries, including an empty one, yields
        /// "VE"; for example " Perú " is trimmed and gives "PE", while "Brasil" gives "VE".
        /// </summary>
        public static string CountryAccordingSettings(string valCountry)
        {
            string result;
            string Country = LibString.Trim(valCountry);
            if (CountryEcuador(Country))
            {
                result = _Ec;
            }
            else if (CountryPeru(Country))
            {
                result = _Pe;
            }
            else if (CountryColombia(Country))
            {
                result = _Co;
            }
            else
            {
                result = _Ve;
            }
            return result;
        }
        static bool CountryVenezuela(string valCountry)
        {
            return (LibString.S1IsEqualToS2(valCountry, _Ve) || LibString.S1IsEqualToS2(valCountry, _Venezuela));
        }
        static bool CountryEcuador(string valCountry)
        {
            return (LibString.S1IsEqualToS2(valCountry, _Ec) || LibString.S1IsEqualToS2(valCountry, _Ecuador));
        }
        static bool CountryPeru(string valCountry)
        {
            return (LibString.S1IsEqualToS2(valCountry, _Pe) || LibString.S1IsEqualToS2(valCountry, _Peru)) || LibString.S1IsEqualToS2(valCountry, _PerU);
        }
        static bool CountryColombia(string valCountry)
        {
            return (LibString.S1IsEqualToS2(valCountry, _Co) || LibString.S1IsEqualToS2(valCountry, _Colombia));
        }
        /// <summary>
        /// Returns the spelled-out folder name with a trailing backslash, so "PE" and "Perú" both
        /// give "Peru\", and an unmatched or empty value gives "". The input is not trimmed and
        /// must not be null, since its Length is read first.
        /// </summary>
        internal static string CountryDirForIde(string valCountry)
        {
            string result = "";
            if (valCountry.Length > 0)
            {
                if (CountryEcuador(valCountry))
                {
                    result = _Ecuador + "\\";
                }
                else if (CountryPeru(valCountry))
                {
                    result = _Peru + "\\";
                }
                else if (CountryColombia(valCountry))
                {
                    result = _Colombia + "\\";
                }
                else if (CountryVenezuela(valCountry))
                {
                    result = _Venezuela + "\\";
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the same matching as CountryDirForIde but returns the lowercased code, so
        /// "Colombia" gives "co\" and "VE" gives "ve\".
        /// </summary>
        internal static string CountryDirForExe(string valCountry)
        {
            string result = "";
            if (valCountry.Length > 0)
            {
                if (CountryEcuador(valCountry))
                {
                    result = _Ec.ToLower() + "\\";
                }
                else if (CountryPeru(valCountry))
                {
                    result = _Pe.ToLower() + "\\";
                }
                else if (CountryColombia(valCountry))
                {
                    result = _Co.ToLower() + "\\";
                }
                else if (CountryVenezuela(valCountry))
                {
                    result = _Ve.ToLower() + "\\";
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Carries only a message string to the base Exception.
    /// </summary>
    public class LibDbConnectException : Exception
    {
        public LibDbConnectException(string valErrorMessage) :base(valErrorMessage)
        { }

    }
    public class LibDbExitProgramException : Exception
    {
        public LibDbExitProgramException(string valErrorMessage) : base(valErrorMessage)
        { }
    }
}
