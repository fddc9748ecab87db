/*
 * Returns a configured storage path looked up by name.
 */
namespace Coactivos_Predial.Shared.Services.SDatabase
{
    public interface IConnectionService
    {
        string GetStorageString(string nombre);
    }
}
