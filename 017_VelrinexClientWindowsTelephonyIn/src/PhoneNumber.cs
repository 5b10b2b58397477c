/*
 * Normalises raw caller or dialled numbers with libphonenumber, using the default region given to
 * the constructor. Both public methods first strip a leading "#1" and/or "#2". They then parse by
 * dropping one leading character at a time until the number is valid or only four characters
 * remain. ToNational formats the result in national form with an optional prefix. ToInternational
 * rebuilds the INTERNATIONAL format with the second group in parentheses, or returns the raw input
 * unchanged when no valid number was found.
 */
using PhoneNumbers;
using Velrinex.Client.Common.Logging;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    internal class PhoneNumber
    {
        /// <summary>
        /// Each value is removed at most once, in list order, and only as a prefix. So "#1#2123"
        /// loses both, but "#2#1123" loses only "#2" and becomes "#1123".
        /// </summary>
        private static readonly List<string> ValuesAlwaysToRemove = new List<string> { "#1", "#2" };
        private readonly string _defaultCountry;
        /// <summary>
        /// Indexes into the space-split INTERNATIONAL string: element 0 is the "+country" group and
        /// element 1 is the group put in parentheses.
        /// </summary>
        private const int countryCode = 0;
        private const int areaCode = 1;

        public PhoneNumber(string defaultCountry)
        {
            _defaultCountry = defaultCountry;
        }

        internal string ToNational(string rawNumber, string prefix = "")
        {
            var removedValuesNumberString = RemoveAlwaysToBeRemoved(rawNumber);

            var nationalNumber = PhoneNumberUtil.GetInstance().Format(ParseToGooglePhoneNumber(removedValuesNumberString),
                PhoneNumberFormat.NATIONAL);
            if (!String.IsNullOrEmpty(prefix))
                nationalNumber = prefix + nationalNumber;

            Log.Info(this, $"RawNumber: '{rawNumber}' - transfered: '{nationalNumber}' - prefix: {prefix}");
            return nationalNumber;
        }

        public string ToInternational(string rawNumber)
        {
            var removedValuesNumberString = RemoveAlwaysToBeRemoved(rawNumber);
            var googleNumber = ParseToGooglePhoneNumber(removedValuesNumberString);

            var retVal = Parse(googleNumber, rawNumber);
            Log.Info(this, $"RawNumber: '{rawNumber}' transformed to international: '{retVal}'");
            return retVal;
        }

        private string RemoveAlwaysToBeRemoved(string rawNumber)
        {
            // A null rawNumber throws from StartsWith here, before any parsing.
            ValuesAlwaysToRemove.ForEach(v =>
            {
                if (rawNumber.StartsWith(v))
                    rawNumber = rawNumber.Substring(v.Length);
            });
            return rawNumber;
        }

        private PhoneNumbers.PhoneNumber ParseToGooglePhoneNumber(string rawNumber)
        {
            var googleNumber = new PhoneNumbers.PhoneNumber();
            // Strings of four or fewer characters are never parsed and return an empty
            // PhoneNumber, which IsValidNumber rejects. A five-character string is tried once and
            // then stops at four.
            while (!PhoneNumberUtil.GetInstance().IsValidNumber(googleNumber) && rawNumber.Length > 4)
            {
                try
                {
                    googleNumber = PhoneNumberUtil.GetInstance().Parse(rawNumber, _defaultCountry);
                }
                catch (NumberParseException e)
                {
                    Log.Error(this, "Fehler; RawNumber: " + rawNumber, e);
                }

                // Each pass sheds one leading character, so leading characters that keep the
                // number from validating are dropped. A failed parse is only logged, and the next
                // pass retries the shorter string. Once a parse validates, the loop exits with
                // that result.
                rawNumber = rawNumber.Substring(1);
            }

            return googleNumber;
        }

        private string Parse(PhoneNumbers.PhoneNumber googleNumber, string rawNumber)
        {
            if (PhoneNumberUtil.GetInstance().IsValidNumber(googleNumber))
            {
                var numberSplitted = PhoneNumberUtil.GetInstance()
                    .Format(googleNumber, PhoneNumberFormat.INTERNATIONAL)
                    .Split(' ');
                // Example: "+43 1 234567" splits into ["+43","1","234567"], and BuildNumber yields
                // "+43", then "+43 (1)", then "+43 (1) 234567".
                return BuildNumber(numberSplitted, rawNumber);
            }

            // Here rawNumber is the caller's unstripped input, so an invalid number comes back
            // including any "#1"/"#2" prefix.
            return rawNumber;
        }

        private static string BuildNumber(string[] numberSplitted, string formattedNumber)
        {
            for (var i = 0; i < numberSplitted.Length; i++)
            {
                // Index 0 overwrites the accumulator with the country group, so the raw number
                // passed in as the seed never reaches the output.
                formattedNumber = FormattedNumber(numberSplitted, formattedNumber, i);
            }

            return formattedNumber;
        }

        private static string FormattedNumber(string[] numberSplitted, string formattedNumber, int numberPart)
        {
            if (IsAreaCode(numberPart))
                return GetAreaCode(numberSplitted, formattedNumber);

            if (IsCountryCode(numberPart))
                return GetCountryCode(numberSplitted);

            return GetCompleteInternationalNumber(numberSplitted, formattedNumber, numberPart);
        }

        private static bool IsAreaCode(int numberPart)
        {
            return numberPart == areaCode;
        }

        private static string GetAreaCode(string[] numberSplitted, string formattedNumber)
        {
            return String.Format("{0} ({1})", formattedNumber, numberSplitted[areaCode]);
        }

        private static bool IsCountryCode(int numberPart)
        {
            return numberPart == countryCode; ;
        }

        private static string GetCountryCode(string[] numberSplitted)
        {
            return numberSplitted[countryCode];
        }

        private static string GetCompleteInternationalNumber(string[] numberSplitted, string formattedNumber, int numberPart)
        {
            return String.Format("{0} {1}", formattedNumber, numberSplitted[numberPart]);
        }
    }
}
