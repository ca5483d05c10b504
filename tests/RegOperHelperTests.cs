/*
 * Exercises RegOperHelper's write, read and exists calls on a uniquely named key under
 * HKEY_CURRENT_USER. The test creates the key first and removes its whole tree in finally. It also
 * checks what a missing subkey gives on read, write and exists.
 */
using System;
using System.Collections.Generic;
using CommUtility;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class RegOperHelperTests
    {
        [Fact]
        public void WritesReadsAndChecksNodesUnderCurrentUser()
        {
            // A new GUID per run keeps this key apart from earlier runs and from other keys under
            // Software.
            string path = "Software\\CommUtilityTests" + Guid.NewGuid().ToString("N");
            string missing = path + "\\Missing";
            ENUM_HOSTREG_ROOTKEY root = ENUM_HOSTREG_ROOTKEY.HKEY_CURRENT_USER;
            Registry.CurrentUser.CreateSubKey(path).Close();
            try
            {
                Assert.True(RegOperHelper.WriteRegKeyValue(root, path, new KeyValuePair<object, object>("Name", "value")));
                // Written as a DWord, the value reads back as an int, so it compares equal to 5.
                Assert.True(RegOperHelper.WriteRegKeyValue(root, path, new KeyValuePair<object, object>("Count", 5), RegistryValueKind.DWord));
                Assert.Equal("value", RegOperHelper.ReadRegKeyValue(root, path, "Name"));
                Assert.Equal(5, RegOperHelper.ReadRegKeyValue(root, path, "Count"));

                Assert.True(RegOperHelper.IFExistRegNode(root, path));
                Assert.False(RegOperHelper.IFExistRegNode(root, missing));
                // A missing key reads as an empty string, and a write to it returns false instead
                // of creating it.
                Assert.Equal(string.Empty, RegOperHelper.ReadRegKeyValue(root, missing, "Name"));
                Assert.False(RegOperHelper.WriteRegKeyValue(root, missing, new KeyValuePair<object, object>("Name", "value")));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(path);
            }
        }
    }
}
