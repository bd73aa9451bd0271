// Stand-in for the GALREVAN.Framework.ApiUtils package, which no registry serves.
namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// The body that a service answers with; Data is its payload.
    /// </summary>
    public class ResponseObject<T>
    {
        public T? Data { get; set; }
    }
}
