namespace DALTATO.Integration
{
    /// <summary>
    /// The link to the other programs of the suite; the controllers hold it and call nothing on it.
    /// </summary>
    public interface IIntegrationManagerForCore
    {
    }

    public class IntegrationManagerForCore : IIntegrationManagerForCore
    {
    }
}
