using System;
using System.IO;
using System.IO.Compression;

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

        /// <summary>
        /// Creates the folder, and the folders above it, when it is missing.
        /// </summary>
        public static void CreateFolder(string pCaminho)
        {
            Directory.CreateDirectory(pCaminho);
        }

        /// <summary>
        /// Deletes the file when it exists; callers also call it before the file is made.
        /// </summary>
        public static void ExcluirArquivo(string pArquivo)
        {
            if (File.Exists(pArquivo)) File.Delete(pArquivo);
        }

        /// <summary>
        /// Writes the zip pArquivoZip holding every file of the folder pPasta, each entry named by
        /// its file name. An existing zip of that name is replaced.
        /// </summary>
        public static void CompactarZip(string pArquivoZip, string pPasta)
        {
            using (var zip = new ZipArchive(File.Create(pArquivoZip), ZipArchiveMode.Create))
                foreach (var arquivo in Directory.GetFiles(pPasta))
                    using (var origem = File.OpenRead(arquivo))
                    using (var destino = zip.CreateEntry(Path.GetFileName(arquivo)).Open())
                        origem.CopyTo(destino);
        }

        /// <summary>
        /// Writes each file of the zip pArquivoZip into the folder pPasta under its file name,
        /// replacing a file of the same name.
        /// </summary>
        public static void DescompactarZip(string pArquivoZip, string pPasta)
        {
            using (var zip = new ZipArchive(File.OpenRead(pArquivoZip), ZipArchiveMode.Read))
                foreach (var entrada in zip.Entries)
                {
                    if (string.IsNullOrEmpty(entrada.Name)) continue;
                    using (var origem = entrada.Open())
                    using (var destino = File.Create(Path.Combine(pPasta, entrada.Name)))
                        origem.CopyTo(destino);
                }
        }
    }
}
