namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// A remote call: build the parameters, send them, then pass the JSON reply to Execute.
    /// </summary>
    public interface IServerMethod
    {
        // Prepares the Parameters to execute a remote call
        MethodCallParams GetMethodCallParams();

        // Executes the result of the Server call
        void Execute(string resultJsonString);

        // Property if the Server call needs to be executed
        bool ShouldExecute { get; }
    }
}
