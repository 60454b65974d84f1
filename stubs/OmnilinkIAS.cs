// Stand-in for the Omnilink IAS tracker feed: a TCP server on localhost that, to each client
// that connects, pushes the XML messages of a folder (its *.xml files in name order), each one
// in two writes (its first half, a pause, the rest), as the feed's messages arrive cut across
// reads; then it keeps the connection open, sending nothing, until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Repositorio.Stubs
{
    public class OmnilinkIAS
    {
        private readonly int porta;
        private readonly string pasta;
        private readonly int pausa;
        private TcpListener ouvinte;
        private readonly List<TcpClient> clientes = new List<TcpClient>();

        /// <summary>pPausa: the milliseconds between the two writes of a message.</summary>
        public OmnilinkIAS(int pPorta, string pPasta, int pPausa)
        {
            porta = pPorta;
            pasta = pPasta;
            pausa = pPausa;
        }

        public void Iniciar()
        {
            ouvinte = new TcpListener(IPAddress.Loopback, porta);
            ouvinte.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var cliente = ouvinte.AcceptTcpClient();
                        lock (clientes) clientes.Add(cliente);
                        new Thread(() => Enviar(cliente)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        private void Enviar(TcpClient cliente)
        {
            try
            {
                var fluxo = cliente.GetStream();
                foreach (var arquivo in Directory.GetFiles(pasta, "*.xml").OrderBy(x => x))
                {
                    var mensagem = Encoding.UTF8.GetBytes(File.ReadAllText(arquivo));
                    var metade = mensagem.Length / 2;
                    fluxo.Write(mensagem, 0, metade);
                    fluxo.Flush();
                    Thread.Sleep(pausa);
                    fluxo.Write(mensagem, metade, mensagem.Length - metade);
                    fluxo.Flush();
                    Thread.Sleep(pausa);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Parar()
        {
            ouvinte.Stop();
            lock (clientes) foreach (var cliente in clientes) cliente.Close();
        }
    }
}
