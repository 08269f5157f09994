using System;
using System.IO;
using LORDELIX.AutoLogin;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class AutoLoginTests
    {
        [Fact]
        public void CredentialFileIsWrittenAndReadOnce()
        {
            string name = "Lib001AL_" + Guid.NewGuid().ToString("N") + ".config";
            string file = Login.GetAutologinFile(name);
            // With true the call returns null while the file does not exist; without it the path
            // is returned either way.
            Assert.Null(Login.GetAutologinFile(name, true));
            try
            {
                // The user name must not appear in the written file, so the credentials are not
                // stored as plain text.
                new Config().Get_Config(name, "10042", "mayer", "geheim");
                Assert.Equal(file, Login.GetAutologinFile(name, true));
                Assert.DoesNotContain("mayer", File.ReadAllText(file));

                string kdNr = null, user = null, pw = null;
                Assert.True(new Login().GetAutoLogin(name, ref kdNr, ref user, ref pw));
                Assert.Equal(new[] { "10042", "mayer", "geheim" }, new[] { kdNr, user, pw });
                // Only the first call of a process reads the file.
                Assert.False(new Login().GetAutoLogin(name, ref kdNr, ref user, ref pw));
            }
            finally
            {
                // Deleted even when an assertion fails; the name is unique per run.
                File.Delete(file);
            }
        }
    }
}
