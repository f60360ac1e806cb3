namespace WebBe.Models
{
    /// <summary>
    /// The platform's base URL for local content such as the start page's images.
    /// </summary>
    public interface IBaseUrl
    {
        string Get();
    }
}
