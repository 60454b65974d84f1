using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Repositorio.Services.DFE4
{
    /// <summary>
    /// The digest of the signed reference.
    /// </summary>
    public enum TipoAssinatura
    {
        MD5 = 1
    }

    public class AssinaturaDigital
    {
        private static readonly Dictionary<TipoAssinatura, string> Digest = new Dictionary<TipoAssinatura, string>
        {
            { TipoAssinatura.MD5, "http://www.w3.org/2001/04/xmldsig-more#md5" }
        };

        /// <summary>
        /// Signs each element pTag of pXml (enveloped XML signature of the element's Id, with the
        /// certificate's key and its X509 data), appending the Signature after the element, and
        /// returns pXml.
        /// </summary>
        public XmlDocument AssinaDocumento(X509Certificate2 pCertificado, string pTag, XmlDocument pXml, TipoAssinatura pTipo)
        {
            foreach (XmlElement elemento in pXml.GetElementsByTagName(pTag).Cast<XmlElement>().ToList())
            {
                var assinatura = new SignedXml(pXml) { SigningKey = pCertificado.PrivateKey };
                var referencia = new Reference("#" + elemento.GetAttribute("Id")) { DigestMethod = Digest[pTipo] };
                referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                referencia.AddTransform(new XmlDsigC14NTransform());
                assinatura.AddReference(referencia);
                assinatura.KeyInfo = new KeyInfo();
                assinatura.KeyInfo.AddClause(new KeyInfoX509Data(pCertificado));
                assinatura.ComputeSignature();
                elemento.ParentNode.AppendChild(pXml.ImportNode(assinatura.GetXml(), true));
            }
            return pXml;
        }
    }
}
