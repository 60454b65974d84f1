namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_schema_manutencao() and fnc_acao_servico(codigoservico): callers read
	/// nothing from it.
	/// </summary>
	public class fnc_schema_manutencao
	{
	}
}
