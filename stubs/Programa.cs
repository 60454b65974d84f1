// Starts a stand-in for an outside server by name and keeps it running until the process is
// stopped. The database is ConnDB of this program's App.config.
//   Repositorio.Stubs.exe EDIWS <prefix-url> [request-file] [routes-file]
//   e.g. Repositorio.Stubs.exe EDIWS http://localhost:8930/ /tmp/ediws.txt
// request-file: each request received is appended to it; routes-file: the toll routes that
// BuscarValorValePedagio knows, one "trajeto;tarifa" per line.
//   Repositorio.Stubs.exe OmnilinkIAS <port> <folder> [pause-ms]
// pushes the *.xml messages of the folder to each client, each in two writes.
//   Repositorio.Stubs.exe NFeDistribuicaoDFe <prefix-url> <folder> [page-size] [request-file]
//   e.g. Repositorio.Stubs.exe NFeDistribuicaoDFe http://localhost:8905/ /tmp/dfe 50 /tmp/dfe.txt
// folder: the documents distributed (*.xml, in name order: NSU 1, 2...); page-size: the most
// documents of one answer (50).
//   Repositorio.Stubs.exe Unidocs <prefix-url> <folder> <password> [request-file]
//   Repositorio.Stubs.exe MultiCTe <prefix-url> <folder> <token> [request-file]
// folder: the CT-e XML files (and, for Unidocs, their cancellation events) they serve.
using System;
using System.Threading;

namespace Repositorio.Stubs
{
    public static class Programa
    {
        public static int Main(string[] args)
        {
            switch (args.Length >= 2 ? args[0] : "")
            {
                case "EDIWS":
                    var ediws = new EDIWS(args[1], null, args.Length > 2 ? args[2] : null);
                    if (args.Length > 3)
                        ediws.CarregarTarifas(args[3]);
                    ediws.Iniciar();
                    break;
                case "OmnilinkIAS":
                    new OmnilinkIAS(int.Parse(args[1]), args[2], args.Length > 3 ? int.Parse(args[3]) : 500).Iniciar();
                    break;
                case "NFeDistribuicaoDFe":
                    if (args.Length < 3) goto default;
                    new NFeDistribuicaoDFe(args[1], args[2], args.Length > 3 ? int.Parse(args[3]) : 50, args.Length > 4 ? args[4] : null).Iniciar();
                    break;
                case "Unidocs":
                    new Unidocs(args[1], args[2], args[3], args.Length > 4 ? args[4] : null).Iniciar();
                    break;
                case "MultiCTe":
                    new MultiCTe(args[1], args[2], args[3], args.Length > 4 ? args[4] : null).Iniciar();
                    break;
                default:
                    Console.Error.WriteLine("Uso: Repositorio.Stubs.exe EDIWS <prefixo-url> [arquivo-requisicoes] [arquivo-trajetos]");
                    Console.Error.WriteLine("     Repositorio.Stubs.exe OmnilinkIAS <porta> <pasta> [pausa-ms]");
                    Console.Error.WriteLine("     Repositorio.Stubs.exe NFeDistribuicaoDFe <prefixo-url> <pasta> [tamanho-pagina] [arquivo-requisicoes]");
                    Console.Error.WriteLine("     Repositorio.Stubs.exe Unidocs|MultiCTe <prefixo-url> <pasta> <senha|token> [arquivo-requisicoes]");
                    return 1;
            }
            Console.WriteLine(args[0] + " stand-in em " + args[1]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
