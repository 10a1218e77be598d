/*
 * Checks that installing puts the certificate embedded in the installer assembly into the local
 * machine's Root and TrustedPublisher stores, and that uninstalling takes it out of both. Any copy
 * is removed before the run, so a leftover cannot make the first asserts pass. It is removed again
 * in finally, so a failing assert leaves both stores as they were.
 */
using System.Collections;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace Tests
{
    public class InstallCertificateTests
    {
        [Fact]
        public void InstallAddsTheEmbeddedCertificateToRootAndTrustedPublisherAndUninstallRemovesIt()
        {
            X509Certificate2 certificate;
            // The bytes come from the installer's own assembly, so the test compares against
            // exactly what Install adds.
            using (Stream stream = typeof(InstallCertificate.InstallCertificate).Assembly.GetManifestResourceStream("InstallCertificate.Brabefen_Public.cer"))
            {
                certificate = new X509Certificate2(new BinaryReader(stream).ReadBytes((int)stream.Length));
            }
            RemoveFrom(StoreName.Root.ToString(), certificate);
            RemoveFrom("TrustedPublisher", certificate);
            try
            {
                new InstallCertificate.InstallCertificate().Install(new Hashtable());

                // Root is named through the StoreName enum and TrustedPublisher by its string;
                // X509Store takes both as store names.
                Assert.True(IsIn(StoreName.Root.ToString(), certificate));
                Assert.True(IsIn("TrustedPublisher", certificate));

                new InstallCertificate.InstallCertificate().Uninstall(new Hashtable());

                Assert.False(IsIn(StoreName.Root.ToString(), certificate));
                Assert.False(IsIn("TrustedPublisher", certificate));
            }
            finally
            {
                RemoveFrom(StoreName.Root.ToString(), certificate);
                RemoveFrom("TrustedPublisher", certificate);
            }
        }

        private static bool IsIn(string storeName, X509Certificate2 certificate)
        {
            X509Store store = new X509Store(storeName, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // Matching is by thumbprint with validOnly false, so an untrusted or expired copy
                // still counts; Count == 1 also fails if two copies are present.
                return store.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false).Count == 1;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Called both before and after the test, so it runs whether or not the certificate is
        /// present.
        /// </summary>
        private static void RemoveFrom(string storeName, X509Certificate2 certificate)
        {
            X509Store store = new X509Store(storeName, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                store.Remove(certificate);
            }
            finally
            {
                store.Close();
            }
        }
    }
}
