namespace Repositorio.DAL.SQLConsts
{
    /// <summary>
    /// ProcessarNumeracao.cs imports this namespace, which only exists in another assembly if it
    /// holds a type; no caller reads a constant from it.
    /// </summary>
    public static class Constantes
    {
    }
}
