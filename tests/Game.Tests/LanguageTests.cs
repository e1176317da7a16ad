/*
 * Checks that Lang takes its strings from the LANG environment variable and fills placeholders in
 * order. InLanguage sets LANG, clears Lang's private static strings field through reflection, runs
 * the read, and then restores LANG and clears the field again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests : GameTest
    {
        static string InLanguage(string lang, Func<string> read)
        {
            string saved = Environment.GetEnvironmentVariable("LANG");
            Environment.SetEnvironmentVariable("LANG", lang);
            // Nulling the cached table before the read keeps a table loaded under the previous
            // LANG from being reused. The finally block does the same so later tests start clean.
            typeof(Lang).GetField("strings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            try
            {
                return read();
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", saved);
                typeof(Lang).GetField("strings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }

        [Fact]
        public void TextsFollowTheSystemLanguageWithTheirValuesFilledIn()
        {
            var values = new List<string> { "40", "90" };
            // The two values fill the placeholders in order: 40 as the score and 90 as the best.
            Assert.Equal("I scored 40 (best: 90). Can you beat it?", InLanguage("en_US.UTF-8", () => Lang.Str("share_score", values)));
            Assert.Equal("J'ai fait 40 points (record : 90). Sauras-tu faire mieux ?", InLanguage("fr_FR.UTF-8", () => Lang.Str("share_score", values)));
        }

        [Fact]
        public void AnUnknownKeyComesBackAsItself()
        {
            // Under the plain "C" locale, a key with no string comes back unchanged.
            Assert.Equal("no_such_key", InLanguage("C", () => Lang.Str("no_such_key")));
        }
    }
}
