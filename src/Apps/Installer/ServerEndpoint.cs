public sealed class ServerEndpoint
{
    private string url;
}
