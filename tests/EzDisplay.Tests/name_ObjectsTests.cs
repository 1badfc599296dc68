/*
 * Tests name_Objects, a list of name_Object items built from comma-separated text: lookups and
 * case changes on items without values, empty text from empty or valueless lists, splitting on
 * both a full-width and an ASCII comma, and saving signed and unsigned integers under a
 * current-user registry key that the test deletes.
 */
using System;
using Microsoft.Win32;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    public class name_ObjectsTests
    {
        [Fact]
        public void NullValuesEmptyValuesAndMissingNamesAreSkipped()
        {
            var o = new name_Objects();
            o.CreateObjFromComaString("a,b");
            // The items from "a,b" have names but no values, so ToUpper and ToLower must pass over
            // null values without throwing.
            o.ToUpper();
            o.ToLower();
            // A name not in the list gives '\0'.
            Assert.Equal('\0', o.GetChar("c"));
            o.SetValue("a", "");
            Assert.Equal('\0', o.GetChar("a"));
        }

        [Fact]
        public void EmptyListsGiveEmptyText()
        {
            var o = new name_Objects();
            Assert.Equal("", o.ToCSV());
            Assert.Equal("", o.ToString());
            o.AddParam("a");
            Assert.Equal("", o.ToCSVWithName(false, null));
        }

        [Fact]
        public void SplitsAtTheEarliestSeparator()
        {
            var o = new name_Objects();
            // "a，b,c" has a full-width comma then an ASCII comma; both count as separators, giving
            // 3 parts that ToCSV joins with ASCII commas.
            Assert.Equal(3, o.ExtractValueFromComaString("a，b,c"));
            Assert.Equal("a,b,c", o.ToCSV());
            Assert.Equal(3, o.CreateObjFromComaString("a，b,c"));
            Assert.Equal("b", o.Items[1]._Name);
        }

        [Fact]
        public void SavesSignedNumbersToTheRegistry()
        {
            const string key = @"Software\name_ObjectsTests";
            var o = new name_Objects();
            // Stops the finalizer of this object from running after the test.
            GC.SuppressFinalize(o);
            try
            {
                Assert.True(o.EnableRegistryOperation(RegistryHive.CurrentUser, key, true));
                o.InsertValue("i", -1);
                o.InsertValue("u", uint.MaxValue);
                o.InsertValue("l", -5L);
                Assert.True(o.SaveToRegistry());
                using (var k = Registry.CurrentUser.OpenSubKey(key))
                {
                    Assert.Equal(-1, k.GetValue("i"));
                    // uint.MaxValue is written as a 32-bit DWORD, so it reads back as the int -1;
                    // the long reads back as a long.
                    Assert.Equal(-1, k.GetValue("u"));
                    Assert.Equal(-5L, k.GetValue("l"));
                }
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw if the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
