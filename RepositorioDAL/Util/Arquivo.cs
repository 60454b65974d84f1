using System;
using System.IO;

namespace Repositorio.Util
{
    public static class Arquivo
    {
        /// <summary>
        /// Appends pTexto as one line to the file pNome of the folder pCaminho, creating the file
        /// when it is missing.
        /// </summary>
        public static void GravarArquivo(string pCaminho, string pNome, string pTexto)
        {
            File.AppendAllText(Path.Combine(pCaminho, pNome), pTexto + Environment.NewLine);
        }
    }
}
