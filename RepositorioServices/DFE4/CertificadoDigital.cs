using System;
using System.Security.Cryptography.X509Certificates;

namespace Repositorio.Services.DFE4
{
    public static class CertificadoDigital
    {
        /// <summary>
        /// The certificate of this machine's store whose serial number is pSerial (hexadecimal;
        /// case and spaces do not matter), looked for in CurrentUser/My and then in
        /// LocalMachine/My; null when neither holds it.
        /// </summary>
        public static X509Certificate2 GetCertificado(string pSerial)
        {
            string serial = (pSerial ?? "").Replace(" ", "").ToUpperInvariant();
            foreach (var local in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
            {
                var store = new X509Store(StoreName.My, local);
                try
                {
                    store.Open(OpenFlags.ReadOnly);
                    foreach (var certificado in store.Certificates)
                        if (string.Equals(certificado.SerialNumber, serial, StringComparison.OrdinalIgnoreCase))
                            return certificado;
                }
                finally
                {
                    store.Close();
                }
            }
            return null;
        }
    }
}
