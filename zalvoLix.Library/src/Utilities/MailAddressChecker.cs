/*
 * Splits a recipient list on commas, semicolons and spaces and returns each token that fails a
 * case-insensitive address pattern; an empty list means every token passed.
 */
#region .NET Using directives..

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

#endregion

namespace zalvoLix.Library.Utilities
{
    public static class MailAddressChecker
    {
        public static List<string> CheckMailRecipients(string mailRecipients)
        {
            string[] tokens = mailRecipients.Split(new string[] { ",", ";", " " }, StringSplitOptions.RemoveEmptyEntries);
            List<string> listWrong = new List<string>();

            foreach (string token in tokens)
            {
                if
                    (
                    !Regex.IsMatch
                        (
                        token,
                        @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.(?:[A-Z]{2}|com|org|net|gov|mil|biz|info|mobi|name|aero|" +
                        "jobs|museum|local)$",
                        RegexOptions.IgnoreCase
                        )
                    )
                {
                    listWrong.Add(token);
                }
            }

            return (listWrong);
        }
    }
}
