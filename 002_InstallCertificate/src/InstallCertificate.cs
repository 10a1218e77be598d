using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace InstallCertificate
{
	[RunInstaller(true)]
	public partial class InstallCertificate : Installer
    {
        #region Properties

        /// <summary>
        /// Embedded resource name: the default namespace followed by the file name. If it doesn't
        /// match exactly, GetManifestResourceStream returns null and no certificate is added, with
        /// no error traced.
        /// </summary>
        private static readonly string CERTIFICATE_PATH = "InstallCertificate.Brabefen_Public.cer";

        #endregion

        #region Constructor

        public InstallCertificate()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called after the installation
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            Stream stream = null;
            X509Store store_root = null;
            X509Store store_publisher = null;

            // Every exception is caught and only traced, so a missing resource, a bad certificate
            // or denied store access never fails or rolls back the installation. The install log
            // is the only record of these failures.
            try
            {
                Trace.WriteLine("InstallCertificate");

                // Opening LocalMachine stores for writing needs administrative rights. Without
                // them Open throws CryptographicException, which is handled below.
                store_root = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                if (store_root != null)
                {
                    Trace.WriteLine("InstallCertificate > Store location: Root");

                    // Open the store to start writing certificates
                    store_root.Open(OpenFlags.ReadWrite);

                    // publisher
                  
                    store_publisher = new X509Store("TrustedPublisher", StoreLocation.LocalMachine);
                    if (store_publisher != null)
                    {
                        Trace.WriteLine("InstallCertificate > Store location: TrustedPublisher");
                        store_publisher.Open(OpenFlags.ReadWrite);

                        Assembly assembly = System.Reflection.Assembly.GetAssembly(this.GetType());
                        if (assembly != null)
                        {
                            Trace.WriteLine("InstallCertificate > GetAssembly: " + assembly.FullName);

                            // Listing every embedded name in the log shows a mismatch with
                            // CERTIFICATE_PATH.
                            foreach(string name in assembly.GetManifestResourceNames())
                            {
                                Trace.WriteLine("InstallCertificate > Resource name: " + name);
                            }

                            // Open the MANIFESTRESOURCESTREAM
                            stream = assembly.GetManifestResourceStream(CERTIFICATE_PATH);

                            if (stream != null)
                            {
                                Trace.WriteLine("InstallCertificate > GetManifestResourceStream");

                                // Create reader for stream
                                BinaryReader reader = new BinaryReader(stream);
                                // Extract certificate
                                byte[] buffer = reader.ReadBytes((int)stream.Length);

                                // Bytes that aren't a valid certificate throw
                                // CryptographicException here.
                                X509Certificate2 certificate = new X509Certificate2(buffer);
                                if (certificate != null)
                                {
                                    // Root is added first. If that throws, the TrustedPublisher
                                    // store is left unchanged.
                                    store_root.Add(certificate);
                                    store_publisher.Add(certificate);

                                    Trace.WriteLine("InstallCertificate > Install: OK");
                                }
                            }
                        }
                    }
                }
               
            }
            catch (CryptographicException error)
            {
                Trace.WriteLine("InstallCertificate > Error (CryptographicException): The certificate could not be added to the store, description:" + error.ToString());
            }
            catch (Exception error)
            {
                Trace.WriteLine("InstallCertificate > Error: The certificate could not be added to the store, description:" + error.ToString());
            }
            finally
            {
                // Each is checked because a failure can occur before later objects are assigned.
                if(store_root != null)
                    store_root.Close();
                if(store_publisher != null)
                    store_publisher.Close();
                if(stream != null)
                    stream.Close();
            }
        }


    	override public void Commit(IDictionary savedState)
		{
			base.Commit(savedState);
		}

		override public void Rollback(IDictionary savedState)
		{
			base.Rollback(savedState);
			RemoveCertificate();
		}

		/// <summary>
		/// Removes the certificate from both stores after uninstall.
		/// </summary>
		override public void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);
			RemoveCertificate();
		}

		private void RemoveCertificate()
		{
			Stream stream = null;
			X509Store store_root = null;
			X509Store store_publisher = null;
			try
			{
				stream = Assembly.GetAssembly(this.GetType()).GetManifestResourceStream(CERTIFICATE_PATH);
				if (stream != null)
				{
					X509Certificate2 certificate = new X509Certificate2(new BinaryReader(stream).ReadBytes((int)stream.Length));
					store_root = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
					store_root.Open(OpenFlags.ReadWrite);
					store_root.Remove(certificate);
					store_publisher = new X509Store("TrustedPublisher", StoreLocation.LocalMachine);
					store_publisher.Open(OpenFlags.ReadWrite);
					store_publisher.Remove(certificate);
					Trace.WriteLine("InstallCertificate > Remove: OK");
				}
			}
			catch (Exception error)
			{
				Trace.WriteLine("InstallCertificate > Error: The certificate could not be removed from the store, description:" + error.ToString());
			}
			finally
			{
				if(store_root != null)
					store_root.Close();
				if(store_publisher != null)
					store_publisher.Close();
				if(stream != null)
					stream.Close();
			}
		}

        #endregion
    }
}
